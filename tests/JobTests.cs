// What the game does and the rules it rests on, through the example's scene and its state line.
using System;
using System.Linq;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests, and so a new Scene, for each test; the Scene constructor resets
    /// the shared statics.
    /// </summary>
    readonly Scene s = new();
    /// <summary>
    /// Feeds the lines in order and returns the state after the last one.
    /// </summary>
    string Read(params string[] lines) => lines.Select(s.Read).ToArray()[^1];

    [Fact]
    public void Music() => Assert.Contains("music bg/1 atmos atmos/1", s.State());

    [Fact]
    public void Floating()
    {
        // 150 frames of 0.02 s give the duck 3 s to settle on the water at height 0.
        Assert.Contains("floating True anim idle overlay fadeIn", Read("wait 150"));
        Assert.Equal(-1 / 3f, s.duck.transform.position.y, 0.01f); // buoyancy of 3 g at depth 1 meets gravity at depth 1/3
        Assert.Equal(0, s.duck.velocity.y, 0.05f);
    }

    [Fact]
    public void LeavingTheWaterShakesOnce()
    {
        // At water -3 the duck is out; the shake one-shot shows in that frame only, as Read clears
        // one-shots each frame.
        Assert.Matches("floating False anim idle,isShake overlay fadeOut .* shake -/1\\+shake music", Read("wait 150", "water -3"));
        Assert.False(s.player.canLook);
        Assert.DoesNotContain("+shake", Read("wait 1"));
    }

    [Fact]
    public void MovingFacesTheDuckClampsEachStepAndStopsWithTime()
    {
        // Three frames at 0.02 s give 3 × 9.81 × 0.02 ≈ 0.59 downward.
        Assert.Contains("vel (1.00, -0.59, 0.00)", Read("look 90 0", "look 0 0", "move 0 1")); // speed 2, maxForce 1; y is gravity's
        Read("wait 5", "pause");
        var at = s.duck.transform.position;
        // By the pause the x speed has reached 2 and stays there; paused frames skip the physics
        // step, so the position holds.
        Assert.Contains("vel (2.00,", Read("wait 5"));
        Assert.Equal(at, s.duck.transform.position);
    }

    [Fact]
    public void LookingTurnsTheDuckAndTiltsTheRigUpTo90()
    {
        Assert.Contains("cursor Locked visible False", s.State());
        // A look y of -20 shows as a tilt of 20; the tilt stops at 90.
        Assert.Contains("turn 10 tilt 20", Read("look 10 -20", "look 0 0"));
        Assert.Contains("turn 10 tilt 90", Read("look 0 -100"));
    }

    [Fact]
    public void LookIsDroppedWhileOffAndNothingTurnsWhileShaking() =>
        Assert.Contains("turn 30 ", Read("look 10 0", "pause", "look 10 0", "wait 2", "pause", "wait 150", "look 10 0", "water -3", "wait 2"));

    [Fact]
    public void Quacking() => Assert.Contains("quack -/0.7+quack", Read("quack"));

    [Fact]
    public void AnimationAndSoundStates()
    {
        // The two spaces after overlay are an empty overlay state: no water animation has played
        // yet.
        Assert.Matches("anim walk overlay  move walk/0.2/loop .* bubbles False", Read("move 1 0"));
        Assert.Matches("anim idle overlay  move -/.* bubbles False", Read("move 0 0"));
        Assert.Matches("anim swim overlay fadeIn move swim/0.7/loop .* bubbles True fov 59.0", Read("wait 150", "move 1 0"));
        Assert.Contains("fov 59.2", Read("move 0 0", "water -3")); // widens back both ways
    }

    [Fact]
    public void PauseAndResume()
    {
        Assert.Contains("paused True time 0 menu PauseMenu selected Resume", Read("pause"));
        Assert.False(s.player.canLook);
        Assert.Contains("paused False time 1 menu  selected Resume cursor Locked visible False", Read("pause"));
        Assert.True(s.player.canLook);
    }

    [Fact]
    public void MenuPages()
    {
        Assert.Contains("menu CreditsMenu selected Back", Read("pause", "click Credits"));
        Assert.Contains("menu ControlsMenu selected Back", Read("click Back", "click Controls"));
        Assert.Contains("menu PauseMenu selected Resume", Read("click Back"));
        Assert.Contains("paused False time 1 menu  ", Read("click Resume"));
        Assert.True(s.player.canLook);
    }

    [Fact]
    public void Quit()
    {
        Read("pause", "click Quit");
        Assert.True(s.quit);
    }

    [Fact]
    public void PointerSelectsTheInteractableButtonAndShowsTheCursorWhileMoving()
    {
        var log = new System.IO.StringWriter();
        Console.SetOut(log);
        // buttons[2] is Controls, centred at (100, 40) under the Scene's layout; (100, 20) is
        // Credits.
        s.buttons[2].interactable = false;
        Assert.Contains("selected Credits cursor Confined visible True", Read("pause", "mouse 100 20"));
        Assert.Equal("free", log.ToString().Trim());
        Assert.Contains("selected Credits cursor Confined visible False", Read("mouse 100 40", "wait 1")); // Controls is not interactable
    }
}
