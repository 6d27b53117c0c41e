/*
 * Checks that each ToggleContainer call flips the friends list's active state. The header's arrow
 * should turn 180 degrees about x when the list is open and go back to no rotation when it is
 * closed. The header object and its children are destroyed in the finally block.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class FriendContainerToggleTests
    {
        [Fact]
        public void TheFriendListHeaderOpensAndClosesItsListAndTurnsItsArrow()
        {
            var header = new GameObject("friends header").AddComponent<FriendContainerToggle>();
            try
            {
                header.containerToToggle = Parts.Child(header, "friends");
                header.containerToToggle.SetActive(false);
                header.arrowTransform = Parts.Child(header, "arrow").transform;

                header.ToggleContainer();
                Assert.True(header.containerToToggle.activeSelf);
                Assert.Equal(Quaternion.Euler(180, 0, 0), header.arrowTransform.rotation);
                header.ToggleContainer();
                Assert.False(header.containerToToggle.activeSelf);
                Assert.Equal(Quaternion.identity, header.arrowTransform.rotation);
            }
            finally { Object.DestroyImmediate(header.gameObject); }
        }
    }
}
