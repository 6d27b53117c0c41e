/*
 * The first read of VoiceChatManager.Instance creates an object named after the type. A second
 * copy added by hand is destroyed at once while the instance stays the same, and destroying the
 * instance's object clears HasInstance.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class SingletonTests
    {
        [Fact]
        public void TheInstanceIsMadeOnFirstUseASecondCopyIsDestroyedAndDestroyingTheInstanceFreesTheSlot()
        {
            VoiceChatManager first = VoiceChatManager.Instance;
            Assert.Equal("VoiceChatManager", first.name);

            var copy = new GameObject("copy").AddComponent<VoiceChatManager>();
            // Unity's overloaded equality makes the destroyed copy compare equal to null.
            Assert.True(copy == null);
            Assert.Same(first, VoiceChatManager.Instance);

            Object.DestroyImmediate(first.gameObject);
            Assert.False(VoiceChatManager.HasInstance);
        }
    }
}
