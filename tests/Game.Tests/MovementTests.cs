/*
 * Drives a new game through the test host's input and checks how fast the player walks and
 * sprints, and how the camera follows the player until it reaches the map's top border.
 */
using UnityEngine;
using Xunit;

public class MovementTests : GameTest
{
    [Fact]
    public void SprintIsFasterAndTheCameraFollowsUpToTheMapBorderWithThePlayerInView()
    {
        NewGame();
        Host.SetAxis("Vertical", 1);
        Wait(1);
        float walked = Player.transform.position.y;
        Host.SetButton("Sprint", true);
        Wait(1);
        // Only the height gained in the second second counts as sprinting. If walked is 2.5, the
        // check below needs 4.5 to 5.5.
        float sprinted = Player.transform.position.y - walked;
        Assert.InRange(walked, 2f, 3f);
        Assert.InRange(sprinted, 1.8f * walked, 2.2f * walked);

        Wait(4);
        Transform camera = Camera.main.transform;
        // World00's top border is 12 and the view's half height 5: the camera stops at 7.
        Assert.Equal(7f, camera.position.y, 2);
        Assert.Equal(0f, camera.position.x, 2);
        // The player must be at least 10 up, yet within the view's top edge, which is camera y
        // plus orthographic size: 7 + 5 = 12.
        Assert.InRange(Player.transform.position.y, 10f, camera.position.y + Camera.main.orthographicSize);
    }
}
