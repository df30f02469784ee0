// Does what Unity does from scenes: builds them in code, feeds typed input, runs frames.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Load("title");
        // Every input line, valid or not, gets one reply; the title scene is only built during the
        // first played frame, because loading waits for a step.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line));
        }
    }

    public static void Load(string scene)
    {
        // All three builders are registered again on each call; they run later inside Engine.Step,
        // which lets a scene be reloaded by name.
        Engine.scenes["title"] = () => Obj("Title", 0, 0).AddComponent<start>();
        Engine.scenes["level1"] = Level1;
        Engine.scenes["level2"] = () =>
        {
            Level("AlsoBad");
            Obj("Win", 5, 1.5f, 1, 2, "Win");
        };
        SceneManager.LoadScene(scene);
    }

    public static string Play(string line)
    {
        if (line == "pause")
        {
            Engine.Pause();
        }
        else if (Regex.IsMatch(line, @"^\d{1,6}( \w+(=-?\d+(\.\d+)?)?)*$"))
        {
            var words = line.Split(' ');
            // Appending "=1" turns a bare Grab into Grab=1, while MoveH=-0.5 splits into MoveH,
            // -0.5 and 1, and only the second part is read. A repeated action keeps its first
            // value.
            var held = words.Skip(1).Select(w => (w + "=1").Split('=')).DistinctBy(a => a[0]).ToDictionary(a => a[0], a => float.Parse(a[1]));
            for (int i = int.Parse(words[0]); i > 0; i--)
            {
                // The same set is passed on every frame, so after the first frame it is both now
                // and before: a button held over several frames gives GetButtonDown only once.
                ReInput.players.GetPlayer(0).SetActions(held);
                Engine.Step();
            }
        }
        else
        {
            return "expected: FRAMES [Action[=value] ...], e.g. 30 MoveH=1 Grab, or pause";
        }
        // Find skips inactive objects; with no Player, as on the title, the reply holds only the
        // scene name and the active object names.
        var m = GameObject.Find("Player")?.GetComponent<PlayerMovePlatformer>();
        var t = m?.transform;
        return SceneManager.GetActiveScene().name + (m == null ? "" : $" ({t.position.x:0.00}, {t.position.y:0.00}) isGrounded={m.isGrounded}"
            + $" parent={t.parent?.gameObject.name ?? "none"} playerSpeed={m.playerSpeed} flipX={m.GetComponent<SpriteRenderer>().flipX} isMoving={m.GetComponent<Animator>().GetInteger("isMoving")} canMove={m.canMove}")
            + " | " + string.Join(" ", Engine.objects.Where(o => o.activeSelf).Select(o => o.name));
    }

    // An object with a collider where it has a size.
    static GameObject Obj(string name, float x, float y, float w = 0, float h = 0, string tag = "Untagged", bool trigger = true, bool active = true, bool capsule = false)
    {
        var o = new GameObject(name) { tag = tag, activeSelf = active };
        o.transform.position = new Vector3(x, y);
        // A zero width means no collider, so the ground checks, the doors and the win text are
        // only positions.
        if (w > 0)
        {
            var c = capsule ? o.AddComponent<CapsuleCollider2D>() : o.AddComponent<BoxCollider2D>() as Collider2D;
            c.size = new Vector2(w, h);
            c.isTrigger = trigger;
        }
        return o;
    }

    // The ground on layer 8, a hazard, the player and the win text.
    static void Level(string hazard)
    {
        Obj("Ground", 0, 0, 200, 1, trigger: false).layer = 8;
        Obj(hazard, -5, 1, 1, 1, hazard, false);
        // Ground spans y -0.5 to 0.5 on layer 8; this capsule, 2 high and centred at 1.5, starts
        // with its bottom exactly on that top.
        var p = Obj("Player", 0, 1.5f, 1, 2, "Player", false, capsule: true);
        p.AddComponent<PlayerMovePlatformer>().groundLayer.value = 1 << 8;
        // No Rigidbody2D is added in this method, so this lookup relies on AddComponent supplying
        // one through a [RequireComponent] on PlayerMovePlatformer.
        p.GetComponent<Rigidbody2D>().gravityScale = 6;
        p.AddComponent<SpriteRenderer>();
        // Parenting after positioning keeps the world position, so both checks sit 0.1 below the
        // player's bottom, inside the ground, at local offsets (-0.4, -1.1) and (0.4, -1.1).
        Obj("GroundCheckL", -0.4f, 0.4f).transform.parent = p.transform;
        Obj("GroundCheckR", 0.4f, 0.4f).transform.parent = p.transform;
        var hit = p.AddComponent<PlayerCollision>();
        hit.pGrab = true;
        hit.winDelay = 1;
        hit.winText = Obj("WinText", 0, 5, active: false);
    }

    static void Level1()
    {
        Level("Bad");
        var mirror = Obj("Mirror", 5, 2.5f, 2, 0.6f, capsule: true);
        var grab = mirror.AddComponent<PlayerGrab>();
        grab.grabbingSpeed = 10;
        grab.normalSpeed = 15;
        mirror.AddComponent<Rigidbody2D>().gravityScale = 0;
        // The light chain runs rightward: the source at 10, the reflection to 12.75, the splitter
        // at 15, the split beams at 16, the converged beam at 18.5 and the door trigger at 19.5;
        // every beam after the source starts inactive.
        Obj("SourceBeam", 10, 6.2f, 0.5f, 7, "light");
        mirror.AddComponent<reflection>().reflectedBeam = Obj("ReflectedBeam", 12.75f, 6, 4.5f, 0.5f, "light", active: false);
        var split = Obj("Splitter", 15, 6, 1, 1).AddComponent<splitter>();
        split.splitBeam1 = Obj("SplitBeam1", 16, 7, 2, 0.5f, "light", active: false);
        split.splitBeam2 = Obj("SplitBeam2", 16, 5, 2, 0.5f, "light", active: false);
        var join = Obj("Converge", 17, 6).AddComponent<converge>();
        join.splitBeam1 = split.splitBeam1;
        join.splitBeam2 = split.splitBeam2;
        join.convergeBeam = Obj("ConvergedBeam", 18.5f, 6, 2, 0.5f, "light", active: false);
        var door = Obj("DoorTrigger", 19.5f, 6, 1, 1).AddComponent<doorTrigger>();
        door.lockedDoor = Obj("LockedDoor", 21, 1.5f);
        door.openDoor = Obj("OpenDoor", 21, 1.5f, active: false);
        Obj("Gate", 23, 1.5f, 1, 2).AddComponent<gate>().nextLevel = "level2";
    }
}
