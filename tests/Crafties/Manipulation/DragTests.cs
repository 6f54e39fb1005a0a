using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Manipulation
{
    [Collection("Engine")]
    public class DragTests
    {
        public DragTests()
        {
            Location.Boot();
        }

        [Fact]
        public void PickUpAndDrag()
        {
            var props = Location.Root("PROPS");
            var item = Location.Item("Carrot", props, new Vector3(-2f, 0f, 0f));
            props.SetActive(true);
            EngineHost.Step();

            Location.Touch(TouchPhase.Began, item.transform.position, 10);
            Location.Touch(TouchPhase.Moved, new Vector3(1f, 1f, 0f));
            System.IO.File.WriteAllText("/tmp/c6log.txt", string.Join("\n", EngineHost.LogLines) + "\nPOS " + item.transform.position);
            Assert.True(Vector3.Distance(new Vector3(1f, 1f, 0f), item.transform.position) < 1f);
            Location.Touch(TouchPhase.Ended, new Vector3(1f, 1f, 0f), 20);
            System.IO.File.AppendAllText("/tmp/c6log.txt", string.Join("\n", EngineHost.LogLines) + "\nPOS " + item.transform.position);
            Assert.Equal(1.5f, item.transform.position.z, 3);
        }
    }
}
