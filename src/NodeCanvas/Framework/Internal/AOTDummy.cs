/*
 * Names eleven value types (bool, float, int, Vector2, Vector3, Vector4, Quaternion, Keyframe,
 * Bounds, Color and Rect) in each generic blackboard and task type listed here, so that each of
 * these closed constructions is written into the program. BBMethodsSpoof does this for the two
 * generic blackboard lookups by calling each lookup once per type. The nested classes do it for
 * fifteen generic bases by deriving one empty subclass per type. An ahead-of-time build cannot
 * generate code at run time, so a value-type instantiation of generic code has to appear
 * statically, and spelling it out in source is one way to make that happen. Nothing here holds
 * state, and no call order matters.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using UnityEngine;
namespace NodeCanvas.Framework.Internal
{
    /// <summary>
    /// Nothing in this class creates an instance of it. Its members count for the closed generic
    /// types they name, not for anything they do when run.
    /// </summary>
    internal class AOTDummy
    {
        /// <summary>
        /// Private and takes no input. Each pair of lines names GetVariable&lt;T&gt; and then
        /// GetValue&lt;T&gt; for one type argument, in the same eleven-type order as the class
        /// groups below. When a type is added or removed, change this method and every group
        /// together so the lists stay matched.
        /// </summary>
        void BBMethodsSpoof()
        {
            // A local instance is enough here: the calls need a receiver so that these instance
            // methods can be written at all.
            var thisBB = new BlackboardSource();

            // The name argument is identical in every call and each return value is discarded;
            // only the type argument changes from line to line.
            thisBB.GetVariable<bool>( string.Empty );
            thisBB.GetValue<bool>( string.Empty );
            thisBB.GetVariable<float>(string.Empty );
            thisBB.GetValue<float>( string.Empty );
            thisBB.GetVariable<int>( string.Empty );
            thisBB.GetValue<int>(string.Empty );
            thisBB.GetVariable<Vector2>(string.Empty );
            thisBB.GetValue<Vector2>(string.Empty );
            thisBB.GetVariable<Vector3>(string.Empty );
            thisBB.GetValue<Vector3>(string.Empty );
            thisBB.GetVariable<Vector4>(string.Empty );
            thisBB.GetValue<Vector4>(string.Empty );
            // Quaternion, Keyframe, Bounds, Color and Rect are Unity structs too, so each one
            // needs its own instantiation, just like the primitives and vectors above. None of
            // them can fall back on code shared across reference types.
            thisBB.GetVariable<Quaternion>( string.Empty );
            thisBB.GetValue<Quaternion>(string.Empty );
            thisBB.GetVariable<Keyframe>(string.Empty );
            thisBB.GetValue<Keyframe>(string.Empty );
            thisBB.GetVariable<Bounds>(string.Empty );
            thisBB.GetValue<Bounds>(string.Empty );
            thisBB.GetVariable<Color>(string.Empty );
            thisBB.GetValue<Color>(string.Empty );
            thisBB.GetVariable<Rect>(string.Empty );
            thisBB.GetValue<Rect>(string.Empty );
        }

        /// <summary>
        /// Each empty subclass below closes its base over one type. Nested classes default to
        /// private, so these are reachable only inside AOTDummy and add no members. Each implicit
        /// constructor calls the base's parameterless constructor, so a base must keep an
        /// accessible one and must not be sealed, or this class stops compiling. Bases are written
        /// with full namespace paths because NodeCanvas.Tasks.Actions and
        /// NodeCanvas.Tasks.Conditions are not imported above.
        /// </summary>
        class SetVariable_Boolean : NodeCanvas.Tasks.Actions.SetVariable<bool>{}
        /// <summary>
        /// The suffix names the type in words: Boolean for bool, Float for float, Integer for int,
        /// and the Unity struct name otherwise. Two classes with the same suffix in one group would
        /// clash.
        /// </summary>
        class SetVariable_Float : NodeCanvas.Tasks.Actions.SetVariable<float>{}
        class SetVariable_Integer : NodeCanvas.Tasks.Actions.SetVariable<int>{}
        class SetVariable_Vector2 : NodeCanvas.Tasks.Actions.SetVariable<Vector2>{}
        class SetVariable_Vector3 : NodeCanvas.Tasks.Actions.SetVariable<Vector3>{}
        class SetVariable_Vector4 : NodeCanvas.Tasks.Actions.SetVariable<Vector4>{}
        class SetVariable_Quaternion : NodeCanvas.Tasks.Actions.SetVariable<Quaternion>{}
        class SetVariable_Keyframe : NodeCanvas.Tasks.Actions.SetVariable<Keyframe>{}
        class SetVariable_Bounds : NodeCanvas.Tasks.Actions.SetVariable<Bounds>{}
        class SetVariable_Color : NodeCanvas.Tasks.Actions.SetVariable<Color>{}
        class SetVariable_Rect : NodeCanvas.Tasks.Actions.SetVariable<Rect>{}
        
        /// <summary>
        /// These close bases from the Conditions namespace, while the group above uses Actions. The
        /// eleven type arguments and their order stay the same across both namespaces.
        /// </summary>
        class CheckVariable_Boolean : NodeCanvas.Tasks.Conditions.CheckVariable<bool>{}
        class CheckVariable_Float : NodeCanvas.Tasks.Conditions.CheckVariable<float>{}
        class CheckVariable_Integer : NodeCanvas.Tasks.Conditions.CheckVariable<int>{}
        class CheckVariable_Vector2 : NodeCanvas.Tasks.Conditions.CheckVariable<Vector2>{}
        class CheckVariable_Vector3 : NodeCanvas.Tasks.Conditions.CheckVariable<Vector3>{}
        class CheckVariable_Vector4 : NodeCanvas.Tasks.Conditions.CheckVariable<Vector4>{}
        class CheckVariable_Quaternion : NodeCanvas.Tasks.Conditions.CheckVariable<Quaternion>{}
        class CheckVariable_Keyframe : NodeCanvas.Tasks.Conditions.CheckVariable<Keyframe>{}
        class CheckVariable_Bounds : NodeCanvas.Tasks.Conditions.CheckVariable<Bounds>{}
        class CheckVariable_Color : NodeCanvas.Tasks.Conditions.CheckVariable<Color>{}
        class CheckVariable_Rect : NodeCanvas.Tasks.Conditions.CheckVariable<Rect>{}

        /// <summary>
        /// SendEvent&lt;T&gt; from Actions, closed over the same eleven types that BBMethodsSpoof
        /// names.
        /// </summary>
        class SendEvent_Boolean : NodeCanvas.Tasks.Actions.SendEvent<bool>{}
        class SendEvent_Float : NodeCanvas.Tasks.Actions.SendEvent<float>{}
        class SendEvent_Integer : NodeCanvas.Tasks.Actions.SendEvent<int>{}
        class SendEvent_Vector2 : NodeCanvas.Tasks.Actions.SendEvent<Vector2>{}
        class SendEvent_Vector3 : NodeCanvas.Tasks.Actions.SendEvent<Vector3>{}
        class SendEvent_Vector4 : NodeCanvas.Tasks.Actions.SendEvent<Vector4>{}
        class SendEvent_Quaternion : NodeCanvas.Tasks.Actions.SendEvent<Quaternion>{}
        class SendEvent_Keyframe : NodeCanvas.Tasks.Actions.SendEvent<Keyframe>{}
        class SendEvent_Bounds : NodeCanvas.Tasks.Actions.SendEvent<Bounds>{}
        class SendEvent_Color : NodeCanvas.Tasks.Actions.SendEvent<Color>{}
        class SendEvent_Rect : NodeCanvas.Tasks.Actions.SendEvent<Rect>{}

        /// <summary>
        /// CheckEvent&lt;T&gt; from Conditions. It covers exactly the types of the
        /// SendEvent&lt;T&gt; group above, so a type added to one of these groups belongs in the
        /// other as well.
        /// </summary>
        class CheckEvent_Boolean : NodeCanvas.Tasks.Conditions.CheckEvent<bool>{}
        class CheckEvent_Float : NodeCanvas.Tasks.Conditions.CheckEvent<float>{}
        class CheckEvent_Integer : NodeCanvas.Tasks.Conditions.CheckEvent<int>{}
        class CheckEvent_Vector2 : NodeCanvas.Tasks.Conditions.CheckEvent<Vector2>{}
        class CheckEvent_Vector3 : NodeCanvas.Tasks.Conditions.CheckEvent<Vector3>{}
        class CheckEvent_Vector4 : NodeCanvas.Tasks.Conditions.CheckEvent<Vector4>{}
        class CheckEvent_Quaternion : NodeCanvas.Tasks.Conditions.CheckEvent<Quaternion>{}
        class CheckEvent_Keyframe : NodeCanvas.Tasks.Conditions.CheckEvent<Keyframe>{}
        class CheckEvent_Bounds : NodeCanvas.Tasks.Conditions.CheckEvent<Bounds>{}
        class CheckEvent_Color : NodeCanvas.Tasks.Conditions.CheckEvent<Color>{}
        class CheckEvent_Rect : NodeCanvas.Tasks.Conditions.CheckEvent<Rect>{}

        /// <summary>
        /// SendMessage&lt;T&gt; here is the NodeCanvas action type from Tasks.Actions, not a
        /// UnityEngine member; the full namespace path makes that explicit.
        /// </summary>
        class SendMessage_Boolean : NodeCanvas.Tasks.Actions.SendMessage<bool>{}
        class SendMessage_Float : NodeCanvas.Tasks.Actions.SendMessage<float>{}
        class SendMessage_Integer : NodeCanvas.Tasks.Actions.SendMessage<int>{}
        class SendMessage_Vector2 : NodeCanvas.Tasks.Actions.SendMessage<Vector2>{}
        class SendMessage_Vector3 : NodeCanvas.Tasks.Actions.SendMessage<Vector3>{}
        class SendMessage_Vector4 : NodeCanvas.Tasks.Actions.SendMessage<Vector4>{}
        class SendMessage_Quaternion : NodeCanvas.Tasks.Actions.SendMessage<Quaternion>{}
        class SendMessage_Keyframe : NodeCanvas.Tasks.Actions.SendMessage<Keyframe>{}
        class SendMessage_Bounds : NodeCanvas.Tasks.Actions.SendMessage<Bounds>{}
        class SendMessage_Color : NodeCanvas.Tasks.Actions.SendMessage<Color>{}
        class SendMessage_Rect : NodeCanvas.Tasks.Actions.SendMessage<Rect>{}

        /// <summary>
        /// AddElementToList&lt;T&gt; starts six list-related groups that run through
        /// SetListElement&lt;T&gt;. Each group again closes its base over all eleven types.
        /// </summary>
        class AddElementToList_Boolean : NodeCanvas.Tasks.Actions.AddElementToList<bool>{}
        class AddElementToList_Float : NodeCanvas.Tasks.Actions.AddElementToList<float>{}
        class AddElementToList_Integer : NodeCanvas.Tasks.Actions.AddElementToList<int>{}
        class AddElementToList_Vector2 : NodeCanvas.Tasks.Actions.AddElementToList<Vector2>{}
        class AddElementToList_Vector3 : NodeCanvas.Tasks.Actions.AddElementToList<Vector3>{}
        class AddElementToList_Vector4 : NodeCanvas.Tasks.Actions.AddElementToList<Vector4>{}
        class AddElementToList_Quaternion : NodeCanvas.Tasks.Actions.AddElementToList<Quaternion>{}
        class AddElementToList_Keyframe : NodeCanvas.Tasks.Actions.AddElementToList<Keyframe>{}
        class AddElementToList_Bounds : NodeCanvas.Tasks.Actions.AddElementToList<Bounds>{}
        class AddElementToList_Color : NodeCanvas.Tasks.Actions.AddElementToList<Color>{}
        class AddElementToList_Rect : NodeCanvas.Tasks.Actions.AddElementToList<Rect>{}

        /// <summary>
        /// ListContainsElement&lt;T&gt; is the one group among the six list groups whose base comes
        /// from Conditions rather than Actions.
        /// </summary>
        class ListContainsElement_Boolean : NodeCanvas.Tasks.Conditions.ListContainsElement<bool>{}
        class ListContainsElement_Float : NodeCanvas.Tasks.Conditions.ListContainsElement<float>{}
        class ListContainsElement_Integer : NodeCanvas.Tasks.Conditions.ListContainsElement<int>{}
        class ListContainsElement_Vector2 : NodeCanvas.Tasks.Conditions.ListContainsElement<Vector2>{}
        class ListContainsElement_Vector3 : NodeCanvas.Tasks.Conditions.ListContainsElement<Vector3>{}
        class ListContainsElement_Vector4 : NodeCanvas.Tasks.Conditions.ListContainsElement<Vector4>{}
        class ListContainsElement_Quaternion : NodeCanvas.Tasks.Conditions.ListContainsElement<Quaternion>{}
        class ListContainsElement_Keyframe : NodeCanvas.Tasks.Conditions.ListContainsElement<Keyframe>{}
        class ListContainsElement_Bounds : NodeCanvas.Tasks.Conditions.ListContainsElement<Bounds>{}
        class ListContainsElement_Color : NodeCanvas.Tasks.Conditions.ListContainsElement<Color>{}
        class ListContainsElement_Rect : NodeCanvas.Tasks.Conditions.ListContainsElement<Rect>{}

        /// <summary>
        /// RemoveElementFromList&lt;T&gt;, one subclass per type in the standard order.
        /// </summary>
        class RemoveElementFromList_Boolean : NodeCanvas.Tasks.Actions.RemoveElementFromList<bool>{}
        class RemoveElementFromList_Float : NodeCanvas.Tasks.Actions.RemoveElementFromList<float>{}
        class RemoveElementFromList_Integer : NodeCanvas.Tasks.Actions.RemoveElementFromList<int>{}
        class RemoveElementFromList_Vector2 : NodeCanvas.Tasks.Actions.RemoveElementFromList<Vector2>{}
        class RemoveElementFromList_Vector3 : NodeCanvas.Tasks.Actions.RemoveElementFromList<Vector3>{}
        class RemoveElementFromList_Vector4 : NodeCanvas.Tasks.Actions.RemoveElementFromList<Vector4>{}
        class RemoveElementFromList_Quaternion : NodeCanvas.Tasks.Actions.RemoveElementFromList<Quaternion>{}
        class RemoveElementFromList_Keyframe : NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyframe>{}
        class RemoveElementFromList_Bounds : NodeCanvas.Tasks.Actions.RemoveElementFromList<Bounds>{}
        class RemoveElementFromList_Color : NodeCanvas.Tasks.Actions.RemoveElementFromList<Color>{}
        class RemoveElementFromList_Rect : NodeCanvas.Tasks.Actions.RemoveElementFromList<Rect>{}

        /// <summary>
        /// PickRandomListElement&lt;T&gt;, with the same eleven type arguments as every other
        /// group.
        /// </summary>
        class PickRandomListElement_Boolean : NodeCanvas.Tasks.Actions.PickRandomListElement<bool>{}
        class PickRandomListElement_Float : NodeCanvas.Tasks.Actions.PickRandomListElement<float>{}
        class PickRandomListElement_Integer : NodeCanvas.Tasks.Actions.PickRandomListElement<int>{}
        class PickRandomListElement_Vector2 : NodeCanvas.Tasks.Actions.PickRandomListElement<Vector2>{}
        class PickRandomListElement_Vector3 : NodeCanvas.Tasks.Actions.PickRandomListElement<Vector3>{}
        class PickRandomListElement_Vector4 : NodeCanvas.Tasks.Actions.PickRandomListElement<Vector4>{}
        class PickRandomListElement_Quaternion : NodeCanvas.Tasks.Actions.PickRandomListElement<Quaternion>{}
        class PickRandomListElement_Keyframe : NodeCanvas.Tasks.Actions.PickRandomListElement<Keyframe>{}
        class PickRandomListElement_Bounds : NodeCanvas.Tasks.Actions.PickRandomListElement<Bounds>{}
        class PickRandomListElement_Color : NodeCanvas.Tasks.Actions.PickRandomListElement<Color>{}
        class PickRandomListElement_Rect : NodeCanvas.Tasks.Actions.PickRandomListElement<Rect>{}

        /// <summary>
        /// PickListElement&lt;T&gt;, also from Actions. Keep its entries aligned with the
        /// PickRandomListElement&lt;T&gt; group above when the type list changes.
        /// </summary>
        class PickListElement_Boolean : NodeCanvas.Tasks.Actions.PickListElement<bool>{}
        class PickListElement_Float : NodeCanvas.Tasks.Actions.PickListElement<float>{}
        class PickListElement_Integer : NodeCanvas.Tasks.Actions.PickListElement<int>{}
        class PickListElement_Vector2 : NodeCanvas.Tasks.Actions.PickListElement<Vector2>{}
        class PickListElement_Vector3 : NodeCanvas.Tasks.Actions.PickListElement<Vector3>{}
        class PickListElement_Vector4 : NodeCanvas.Tasks.Actions.PickListElement<Vector4>{}
        class PickListElement_Quaternion : NodeCanvas.Tasks.Actions.PickListElement<Quaternion>{}
        class PickListElement_Keyframe : NodeCanvas.Tasks.Actions.PickListElement<Keyframe>{}
        class PickListElement_Bounds : NodeCanvas.Tasks.Actions.PickListElement<Bounds>{}
        class PickListElement_Color : NodeCanvas.Tasks.Actions.PickListElement<Color>{}
        class PickListElement_Rect : NodeCanvas.Tasks.Actions.PickListElement<Rect>{}

        /// <summary>
        /// SetListElement&lt;T&gt; ends the list groups. With fifteen groups of eleven, the class
        /// declares 165 nested types, so adding a twelfth type means fifteen new classes plus two
        /// calls in BBMethodsSpoof.
        /// </summary>
        class SetListElement_Boolean : NodeCanvas.Tasks.Actions.SetListElement<bool>{}
        class SetListElement_Float : NodeCanvas.Tasks.Actions.SetListElement<float>{}
        class SetListElement_Integer : NodeCanvas.Tasks.Actions.SetListElement<int>{}
        class SetListElement_Vector2 : NodeCanvas.Tasks.Actions.SetListElement<Vector2>{}
        class SetListElement_Vector3 : NodeCanvas.Tasks.Actions.SetListElement<Vector3>{}
        class SetListElement_Vector4 : NodeCanvas.Tasks.Actions.SetListElement<Vector4>{}
        class SetListElement_Quaternion : NodeCanvas.Tasks.Actions.SetListElement<Quaternion>{}
        class SetListElement_Keyframe : NodeCanvas.Tasks.Actions.SetListElement<Keyframe>{}
        class SetListElement_Bounds : NodeCanvas.Tasks.Actions.SetListElement<Bounds>{}
        class SetListElement_Color : NodeCanvas.Tasks.Actions.SetListElement<Color>{}
        class SetListElement_Rect : NodeCanvas.Tasks.Actions.SetListElement<Rect>{}

        /// <summary>
        /// CheckCSharpEvent&lt;T&gt; from Conditions, one subclass per type.
        /// </summary>
        class CheckCSharpEvent_Boolean : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<bool>{}
        class CheckCSharpEvent_Float : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<float>{}
        class CheckCSharpEvent_Integer : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<int>{}
        class CheckCSharpEvent_Vector2 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Vector2>{}
        class CheckCSharpEvent_Vector3 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Vector3>{}
        class CheckCSharpEvent_Vector4 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Vector4>{}
        class CheckCSharpEvent_Quaternion : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Quaternion>{}
        class CheckCSharpEvent_Keyframe : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Keyframe>{}
        class CheckCSharpEvent_Bounds : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Bounds>{}
        class CheckCSharpEvent_Color : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Color>{}
        class CheckCSharpEvent_Rect : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<Rect>{}

        /// <summary>
        /// CheckStaticCSharpEvent&lt;T&gt;, a separate base from CheckCSharpEvent&lt;T&gt; above,
        /// so it gets its own full group of eleven.
        /// </summary>
        class CheckStaticCSharpEvent_Boolean : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<bool>{}
        class CheckStaticCSharpEvent_Float : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<float>{}
        class CheckStaticCSharpEvent_Integer : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<int>{}
        class CheckStaticCSharpEvent_Vector2 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Vector2>{}
        class CheckStaticCSharpEvent_Vector3 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Vector3>{}
        class CheckStaticCSharpEvent_Vector4 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Vector4>{}
        class CheckStaticCSharpEvent_Quaternion : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Quaternion>{}
        class CheckStaticCSharpEvent_Keyframe : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Keyframe>{}
        class CheckStaticCSharpEvent_Bounds : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Bounds>{}
        class CheckStaticCSharpEvent_Color : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Color>{}
        class CheckStaticCSharpEvent_Rect : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<Rect>{}

        /// <summary>
        /// Variable&lt;T&gt; and BBParameter&lt;T&gt; need no namespace prefix because they resolve
        /// through the imported NodeCanvas namespaces. They derive from the framework types
        /// directly rather than from task bases.
        /// </summary>
        class Variable_Boolean : Variable<bool>{}
        class Variable_Float : Variable<float>{}
        class Variable_Integer : Variable<int>{}
        class Variable_Vector2 : Variable<Vector2>{}
        class Variable_Vector3 : Variable<Vector3>{}
        class Variable_Vector4 : Variable<Vector4>{}
        class Variable_Quaternion : Variable<Quaternion>{}
        class Variable_Keyframe : Variable<Keyframe>{}
        class Variable_Bounds : Variable<Bounds>{}
        class Variable_Color : Variable<Color>{}
        class Variable_Rect : Variable<Rect>{}

        /// <summary>
        /// BBParameter_Integer names BBParameter&lt;int&gt;, the same closed type used by the
        /// valueA field of CheckIntEven.
        /// </summary>
        class BBParameter_Boolean : BBParameter<bool>{}
        class BBParameter_Float : BBParameter<float>{}
        class BBParameter_Integer : BBParameter<int>{}
        class BBParameter_Vector2 : BBParameter<Vector2>{}
        class BBParameter_Vector3 : BBParameter<Vector3>{}
        class BBParameter_Vector4 : BBParameter<Vector4>{}
        class BBParameter_Quaternion : BBParameter<Quaternion>{}
        class BBParameter_Keyframe : BBParameter<Keyframe>{}
        class BBParameter_Bounds : BBParameter<Bounds>{}
        class BBParameter_Color : BBParameter<Color>{}
        class BBParameter_Rect : BBParameter<Rect>{}

    }
}
