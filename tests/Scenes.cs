// Play the example's scenes by typed input; one class, so they run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

public class Scenes
{
    /// <summary>
    /// Throws if no active object has that name.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Lines run in order, and only the last line's reply is returned.
    /// </summary>
    static string Play(params string[] lines) => lines.Aggregate("", (_, line) => Program.Play(line));

    static string Load(string scene, params string[] lines)
    {
        Program.Load(scene);
        // The leading single frame builds the requested scene, because loading waits for a step;
        // the given lines play after it.
        return Play(["1", .. lines]);
    }

    [Fact]
    public void JumpOnTheTitleLoadsLevel1()
    {
        Assert.StartsWith("level1 ", Load("title", "1 Jump"));
    }

    [Fact]
    public void MoveHRunsAtPlayerSpeedAndFlips()
    {
        Assert.Contains("(3.00, 1.50)", Load("level1", "11 MoveH=1"));
        Assert.Contains("flipX=True isMoving=-1", Play("1 MoveH=-1"));
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        Assert.Contains("isGrounded=True parent=Ground", Load("level1"));
        // A jump clears both the ground and the parent within three frames.
        Assert.Contains("isGrounded=False parent=none", Play("1 Jump", "2"));
        Play("1 Jump", "1");
        Assert.True(Find<Rigidbody2D>("Player").velocity.y < 15);
        Assert.Contains("isGrounded=True", Play("40"));
        Assert.Contains("isGrounded=False", Play("1 Jump", "2"));
        Assert.Contains("parent=none", Play("40", "pause"));
    }

    [Fact]
    public void TouchingBadOrAlsoBadReloadsTheLevel()
    {
        // Bad spans x -5.5 to -4.5; at -3.90 the player's box, 0.5 half-wide, has its centre 1.1
        // from Bad's, just over the 1.0 sum of half-widths, so the next leftward frame makes
        // contact and the player is back at 0.
        Assert.Contains("(-3.90, 1.50)", Load("level1", "14 MoveH=-1"));
        Assert.Contains("(0.00, 1.50)", Play("1 MoveH=-1"));
        Assert.StartsWith("level2 (0.00, 1.50)", Load("level2", "16 MoveH=-1"));
    }

    [Fact]
    public void JumpingIntoTheLightReloadsTheLevel()
    {
        Assert.Contains("(10.20, 1.50)", Load("level1", "34 MoveH=1", "1"));
        Assert.Contains("(0.00, 1.50)", Play("1 Jump", "10"));
    }

    [Fact]
    public void WinStopsThePlayerAfterWinDelay()
    {
        // WinText and canMove=False appear only once the 1-second winDelay has run out, which
        // falls between the first 40 frames and the next 10.
        Assert.EndsWith("canMove=True | Ground AlsoBad Player GroundCheckL GroundCheckR Win", Load("level2", "16 MoveH=1", "1", "40"));
        Assert.EndsWith("canMove=False | Ground AlsoBad Player GroundCheckL GroundCheckR WinText Win", Play("10"));
    }

    [Fact]
    public void GrabInTheMirrorCarriesItSlowerWithNoJumpUntilLetGo()
    {
        Load("level1", "5 Grab", "1");
        var mirror = GameObject.Find("Mirror").transform;
        Assert.Null(mirror.parent);
        Assert.Contains("playerSpeed=10", Play("13 MoveH=1", "11 MoveH=1 Grab"));
        Assert.Equal(7, mirror.position.x, 3);
        Assert.Contains("isGrounded=True", Play("1 Jump Grab", "2 Grab"));
        Assert.Contains("playerSpeed=15", Play("1"));
        Assert.Null(mirror.parent);
    }

    [Fact]
    public void MirrorInTheLightOpensTheDoorBeamByBeam()
    {
        // Each later frame lights one more stage of the beam chain, ending with the door opened.
        Assert.Contains("SourceBeam Splitter Converge DoorTrigger LockedDoor", Load("level1", "13 MoveH=1", "21 MoveH=1 Grab", "1"));
        Assert.Contains("SourceBeam ReflectedBeam Splitter Converge", Play("1"));
        Assert.Contains("Splitter SplitBeam1 SplitBeam2 Converge ConvergedBeam DoorTrigger LockedDoor", Play("1"));
        Assert.Contains("DoorTrigger OpenDoor", Play("1"));
    }

    [Fact]
    public void PiecesIgnoreWhatIsNotTheirs()
    {
        Load("level1");
        foreach (var name in new[] { "Mirror", "Splitter", "DoorTrigger", "Gate" })
        {
            // Every piece is moved onto Bad's spot, away from the beams and the player, so none of
            // them should react.
            GameObject.Find(name).transform.position = new Vector3(-5, 1);
        }
        // Turning on only one split beam must not light the converged beam, which stays absent
        // from the list.
        Find<converge>("Converge").splitBeam1.SetActive(true);
        Assert.EndsWith("Mirror SourceBeam Splitter SplitBeam1 Converge DoorTrigger LockedDoor Gate", Play("30"));
    }

    [Fact]
    public void GateLoadsNextLevelAfterHalfASecond()
    {
        // Twenty frames after reaching the gate the scene is still level1; five more make 25
        // frames, half a second of 0.02-second steps, and load level2.
        Assert.StartsWith("level1 ", Load("level1", "76 MoveH=1", "20"));
        Assert.StartsWith("level2 ", Play("5"));
    }
}
