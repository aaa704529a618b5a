using UnityEngine;
using Xunit;

/// <summary>Job 7.</summary>
public class MovingTests : LevelTest
{
    float Speed { get { return _Player._MoveController._CC.velocity.magnitude; } }

    // W walks, its footsteps sounding through the walk clip's events; Shift runs only with power
    // above 20; Ctrl crouches to a slower walk and back; Space jumps and lands.
    [Fact]
    public void TheBoundKeysWalkRunCrouchAndJump()
    {
        GoOutside();
        Vector3 at = _Player.transform.position;
        _Player._PlayerStats._Power = 20;
        Input.Press(KeyCode.W);
        Input.Press(KeyCode.LeftShift);
        Frames(3);
        Assert.True(Vector3.Distance(at, _Player.transform.position) > 3);
        Assert.InRange(Speed, 1.4f, 2);
        Assert.NotNull(_Player._PAS._LeftLegAS.lastOneShot);
        Assert.NotNull(_Player._PAS._RightLegAS.lastOneShot);
        _Player._PlayerStats._Power = 100;
        Frames(2);
        Assert.True(Speed > 3.5f);
        Input.Release(KeyCode.LeftShift);

        Program.Run("key LeftControl");
        Frames(3);
        Assert.True(_Player._Crouch && _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("SitMove"));
        Assert.InRange(Speed, 0.8f, 1.2f);
        Input.Release(KeyCode.W);
        Program.Run("key LeftControl");
        Frames(1);
        Assert.True(!_Player._Crouch && _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));

        Program.Run("key Space");
        float top = 0;
        for (int i = 0; i < 60; i++) { Frames(0.02f); top = Mathf.Max(top, _Player.transform.position.y); }
        Assert.True(top > 0.5f);
        Assert.Equal(0, _Player.transform.position.y, 3);
        Assert.True(_Player._MoveController._CC.isGrounded);
    }

    // The head turns alone up to the neck's limit (10 with the hood up), then takes the body along.
    [Fact]
    public void TheMouseTurnsTheHeadThenTheBody()
    {
        GoOutside();
        var look = _Player._HeadLook;
        float body = _Player.transform.eulerAngles.y;
        Program.Run("mouse 5 0");
        Assert.Equal(body + 5, look._Neck.eulerAngles.y, 1);
        Assert.Equal(body, _Player.transform.eulerAngles.y, 1);
        Program.Run("mouse 30 20");
        Assert.Equal(body + 35, look._Neck.eulerAngles.y, 1);
        Assert.Equal(body + 25, _Player.transform.eulerAngles.y, 1);
        Assert.Equal(340, _Player._Cam.transform.localEulerAngles.x, 1);
    }
}
