/*
 * Copies values between an object's public instance members and a string-to-string dictionary
 * keyed by member name. DumpObjectToDictionary writes each eligible field and read-write property
 * as its ToString text. InitObjectFromDictionary reads that text back: it creates a default
 * instance of each member's type with CreateTypeInstance, then fills it through TryParseEnum or
 * TryConvertType. Both directions skip the same members: NonSerialized and const fields, and
 * properties lacking a getter or a setter.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Serialization utilities using C#'s reflection mechanism.
	/// </summary>
	public class ReflectionUtils
	{
		/// <summary>
		/// Uses the runtime type of obj, so members declared on a derived type are included; obj
		/// must be non-null.
		/// </summary>
		public static bool InitObjectFromDictionary(object obj, Dictionary<string, string> dict)
		{
			return InitObjectFromDictionary(obj.GetType(), obj, dict, BindingFlags.Instance | BindingFlags.Public);
		}

		/// <summary>
		/// Returns false when a value could not be read into its member; that member keeps its value.
		/// </summary>
		public static bool InitObjectFromDictionary(Type type, object obj, Dictionary<string, string> dict, BindingFlags bindingAttr)
		{
			var read = true;
			foreach (FieldInfo entry in type.GetFields(bindingAttr))
			{
				if (entry.IsNotSerialized) continue;
				if (entry.IsLiteral) continue;

				var value = string.Empty;
                // Members with no matching key are left untouched and do not count as failures;
                // only a key whose text fails to parse makes the result false.
                if (!dict.TryGetValue(entry.Name, out value))
                    continue;
                var entryType = entry.FieldType;
                if (entryType.IsEnum)
                {
                    // The enum name is parsed case-insensitively. If parsing fails, the field keeps
                    // its value.
                    var enumInst = CreateTypeInstance(entryType);
                    if (TryParseEnum(ref enumInst, value, true))
                        entry.SetValue(obj, enumInst);
                    else
                        read = false;
                }
                else
                {
                    // Converted with Convert.ChangeType. If conversion fails, the field keeps its
                    // value. A type without a parameterless constructor throws from
                    // Activator.CreateInstance.
                    var entryInst = CreateTypeInstance(entryType);
                    if (TryConvertType(value, ref entryInst))
                        entry.SetValue(obj, entryInst);
                    else
                        read = false;
                }
			}

			foreach (PropertyInfo entry in type.GetProperties(bindingAttr))
			{
				// Both accessors are required, matching the dump side, so only properties that can
				// round-trip are filled.
				if (!entry.CanWrite) continue;
				if (!entry.CanRead) continue;

				var value = string.Empty;
                if (!dict.TryGetValue(entry.Name, out value))
                    continue;
                var entryType = entry.PropertyType;
                if (entryType.IsEnum)
                {
                    var enumInst = CreateTypeInstance(entryType);
                    if (TryParseEnum(ref enumInst, value, true))
                        entry.SetValue(obj, enumInst, null);
                    else
                        read = false;
                }
                else
                {
                    var entryInst = CreateTypeInstance(entryType);
                    if (TryConvertType(value, ref entryInst))
                        entry.SetValue(obj, entryInst, null);
                    else
                        read = false;
                }
			}
			// Every member is still attempted after a failure, so true means each key that was
			// present was applied.
			return read;
		}

		public static void DumpObjectToDictionary(object obj, ref Dictionary<string, string> dict)
		{
			DumpObjectToDictionary(obj.GetType(), obj, ref dict, BindingFlags.Instance | BindingFlags.Public);
		}

		public static void DumpObjectToDictionary(Type type, object obj, ref Dictionary<string, string> dict,
		                                          BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public)
		{
			foreach (FieldInfo entry in type.GetFields(bindingAttr))
			{
                if (entry.IsNotSerialized) continue;
                if (entry.IsLiteral) continue;
				
                var value = entry.GetValue(obj);
				// A null member is stored as a null value. Read back, TryConvertType treats null
				// as success, so the member receives the fresh default from CreateTypeInstance,
				// e.g. 0 for an int or an empty string for a string.
				dict[entry.Name] = value != null ? value.ToString() : null;
			}

			foreach (PropertyInfo entry in type.GetProperties(bindingAttr))
			{
				if (!entry.CanRead) continue;
                if (!entry.CanWrite) continue;

                var value = entry.GetValue(obj, null);
				dict[entry.Name] = value != null ? value.ToString() : null;
			}
		}
        
		public static bool TryParseEnum(ref object variable, string value, bool ignoreCase = false)
		{
			try
			{
                // The enum type comes from the instance passed in, which is why callers create one
                // first. Any parse failure, including an unknown name, returns false and leaves
                // variable unchanged.
                variable = Enum.Parse(variable.GetType(), value, ignoreCase);
				return true;
			}
			catch (Exception)
			{
				return false;
            }
		}

		public static bool TryConvertType(object from, ref object to)
		{
			try
			{
                // The target type likewise comes from the existing instance in to; e.g. "42" with
                // to holding a boxed 0 becomes a boxed int 42.
                if(from != null)
				    to = Convert.ChangeType(from, to.GetType());
				return true;
			}
			catch (Exception)
			{
				return false;
            }
		}

		public static object CreateTypeInstance(Type type)
		{
            // String has no parameterless constructor, so Activator.CreateInstance cannot create
            // one. A nullable type gives its underlying type's default, which its member takes.
            if(type == typeof(string))
			    return string.Empty;
			// For an enum this yields its zero value, giving TryParseEnum a typed instance to read
			// the type from.
			return Activator.CreateInstance(Nullable.GetUnderlyingType(type) ?? type);
		}
	}
}
