/*
 * Each test drives the player only through Program.Play, using the same input lines the example
 * host reads. It then checks the player's Rigidbody velocity, its position and the static flags of
 * movePlayer and slinging. Begin reloads scene 0 around one idle frame, and Charge builds on it to
 * leave the player airborne holding Mouse0, which is where the sling, aim and bounce tests start.
 * Plane retilts a scene 0 plane after loading, and Near compares vectors by the length of their
 * difference.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, then its error paths: scene 0 played from the example's
/// input lines through the stand-in's frame loop. The scripts keep static state, so the tests
/// run one at a time in this one class.
/// </summary>
public class JobTests
{
    static Vector3 Velocity => Program.player.GetComponent<Rigidbody>().velocity;

    static void Play(string line) => Program.Play(line);

    /// <summary>
    /// Scene 0, started anew after one idle frame in a scene of its own: that frame ends what an
    /// earlier test left in the scripts' statics, such as a charge still held or a sling in flight.
    /// </summary>
    static GameObject Begin()
    {
        Program.Start();
        Play("");
        // Program.Start also clears Engine.quit, so a test run after Escape_quits still plays; the
        // new behaviours run Awake and Start in the test's first Play.
        Program.Start();
        return Program.player;
    }

    /// <summary>Jumps, then holds Mouse0 in the air for the given frames, looking as given.</summary>
    static void Charge(int frames, string look)
    {
        Begin();
        Play(look);
        Play("Space");
        Play("5");
        Play(frames + " Mouse0");
    }

    /// <summary>The direction of a full launch (charge 200): the camera's forward with its small upward bias.</summary>
    static Vector3 FullLaunch => (Vector3.up * (0.65f * (1 - 200f / 210)) + Camera.main.transform.forward).normalized;

    /// <summary>
    /// A dot above 0.99 accepts normals within about 8 degrees, so up picks the floor; a new normal
    /// set on it takes effect because Engine.Move reads it each frame.
    /// </summary>
    static Collider Plane(Vector3 normal) =>
        Engine.objects.Select(o => o.GetComponent<Collider>()).First(c => c != null && Vector3.Dot(c.normal, normal) > 0.99f);

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

    [Fact]
    public void Walk_follows_the_keys_and_the_slope()
    {
        Begin();
        // At yaw 90 forward is +x and right is -z, so W expects +x and A, being minus right,
        // expects +z, both at speed 30.
        Play("look 90 0");
        Play("W");
        Near(new Vector3(30, 0, 0), Velocity);
        Play("A");
        Near(new Vector3(0, 0, 30), Velocity);

        Begin();
        // Turning up by -20 degrees about x tilts the floor toward -z; W should then give the flat
        // walk turned by the same tilt, so it runs along the slope.
        Quaternion tilt = Quaternion.AngleAxis(-20, Vector3.right);
        Plane(Vector3.up).normal = tilt * Vector3.up;
        Play("W");
        Near(tilt * new Vector3(0, 0, 30), Velocity);
    }

    [Fact]
    public void Jump_on_the_ground_sets_vertical_speed_40()
    {
        Begin();
        Play("Space");
        Assert.Equal(40, Velocity.y);

        // Standing against the wall is still standing on the floor.
        Begin();
        // Forty frames at 30 a second, 1/60 s each, cover more than the 19 units to where the
        // radius-1 body meets the wall at z 20.
        Play("40 W");
        Play("Space");
        Assert.Equal(40, Velocity.y);
    }

    [Fact]
    public void Gravity_pulls_only_while_airborne()
    {
        GameObject player = Begin();
        Play("Space");
        Play("");
        float speed = Velocity.y;
        Play("");
        Assert.Equal(speed - 1.2f, Velocity.y, 3);
        // Starting up at 40 and losing 1.2 a frame, the body rises for about 33 frames and falls
        // for about as many, so 120 frames leave it resting.
        Play("120");
        Near(new Vector3(0, 1, 0), player.transform.position);
        Assert.True(movePlayer.grounded);
        // Update runs after Move in each frame, so an exact 0 means gravity added nothing in the
        // last Update.
        Assert.Equal(0, Velocity.y);
    }

    [Theory]
    [InlineData(50, true, false, false)]
    [InlineData(60, false, true, false)]
    [InlineData(130, false, true, false)]
    [InlineData(140, false, false, true)]
    public void Contacts_sort_by_angle_from_up_and_leaving_clears_them(float tilt, bool ground, bool wall, bool ceiling)
    {
        GameObject player = Begin();
        // The normal lies tilt degrees from up, leaning toward -z; the plane still passes through
        // the origin, so the body at (0, 1, 0) overlaps it and is pushed out into contact.
        Vector3 normal = Quaternion.AngleAxis(-tilt, Vector3.right) * Vector3.up;
        Plane(Vector3.up).normal = normal;
        Play("");
        Assert.Equal((ground, wall, ceiling), (movePlayer.grounded, movePlayer.touchWall, movePlayer.ceiling));
        Near(normal, ground ? movePlayer.getGroundNormal() : wall ? movePlayer.getWallNormal() : movePlayer.getCeilNormal());

        // Five units out along the normal leave a gap above 0.01, so Engine sends OnCollisionExit
        // and every flag should clear.
        player.transform.position += normal * 5;
        Play("");
        Assert.Equal((false, false, false), (movePlayer.grounded, movePlayer.touchWall, movePlayer.ceiling));
    }

    [Fact]
    public void Ground_contacts_do_not_ground_off_standable_or_while_bouncing()
    {
        Begin();
        Play("");
        slinging.isBouncing = true;
        Play("");
        Assert.False(movePlayer.grounded);

        Begin();
        Plane(Vector3.up).gameObject.tag = "Untagged";
        Play("");
        Assert.False(movePlayer.grounded);
    }

    [Fact]
    public void Charge_grows_in_the_air_with_the_player_held_still()
    {
        Begin();
        Play("Mouse0");
        Assert.False(slinging.stretching);

        Charge(1, "");
        GameObject player = Program.player;
        Vector3 held = player.transform.position;
        // Ten Mouse0 frames in all should give a charge of 40, so 4 a frame; holding W meanwhile
        // must not move the player.
        Play("9 Mouse0 W");
        Assert.True(slinging.stretching);
        Assert.Equal(40, player.GetComponent<slinging>().getChargeStrength(), 3);
        Near(Vector3.zero, Velocity);
        Near(held, player.transform.position);
    }

    [Fact]
    public void Launch_goes_along_the_view_with_the_charge_clamped_to_200()
    {
        Charge(60, "look 90 -30");
        Play("");
        // FullLaunch's upward bias is 0.65 × (1 − 200/210) ≈ 0.031; 60 frames at 4 would give 240,
        // so this checks the clamp at 200.
        Assert.InRange(Vector3.Angle(FullLaunch, Velocity), 0, 0.2f);
        Assert.InRange(Velocity.magnitude, 195, 200);
        Assert.True(slinging.isSlinging);
    }

    [Fact]
    public void A_charge_of_10_or_less_launches_nothing()
    {
        Charge(1, "");
        Play("");
        Near(Vector3.zero, Velocity);
        Assert.False(slinging.isSlinging);
    }

    [Theory]
    [InlineData("W", 1, 0)]
    [InlineData("S", -1, 0)]
    [InlineData("A", 0, 1)]
    [InlineData("D", 0, -1)]
    public void Sling_flight_drags_and_takes_key_impulses(string key, float x, float z)
    {
        // Facing +x: forward is +x and right is -z.
        Charge(60, "look 90 0");
        Play("");
        // Dragged is one expected flight frame: x and z are multiplied by 0.99, and y has 1.2
        // taken off and is then multiplied by 0.995.
        Vector3 toward = new Vector3(x, 0, z);
        Vector3 Dragged(Vector3 v) => new Vector3(v.x * 0.99f, (v.y - 1.2f) * 0.995f, v.z * 0.99f);
        Vector3 before = Velocity;
        Play(key);
        Near(Dragged(before + toward) + toward * 20, Velocity, 0.25f);
        before = Velocity;
        Play(key);
        Near(Dragged(before + toward), Velocity, 0.25f);
        before = Velocity;
        Play("");
        // The 20 added on key down was dragged in the second and third frames, so 20 × 0.99 × 0.99
        // is all that remains of it.
        Near(Dragged(before) - toward * (20 * 0.99f * 0.99f), Velocity, 0.25f);
    }

    [Theory]
    [InlineData(0, "", 0, -1, 0.1f)]
    [InlineData(-60, "Space", -1, 0, 0.5f)]
    public void Wall_and_ceiling_reflect_the_launch(float pitch, string keys, float normalY, float normalZ, float bounciness)
    {
        Charge(60, "look 0 " + pitch);
        for (int i = 0; i < 30 && !movePlayer.touchWall && !movePlayer.ceiling; i++)
        {
            Play(keys);
        }
        // The launch is mirrored about the wall's (0, 0, -1) normal or the ceiling's (0, -1, 0)
        // normal, keeping a tenth of 200 on the wall, or half with Space on the ceiling.
        Near(Vector3.Reflect(FullLaunch, new Vector3(0, normalY, normalZ)) * 200 * bounciness, Velocity, 0.05f);
    }

    [Theory]
    [InlineData("Space", 60, true)]
    [InlineData("", 60, false)]
    [InlineData("Space", 15, false)]
    public void Landing_bounces_only_with_Space_and_strength_above_75(string keys, int chargeFrames, bool bounces)
    {
        // Pitch 60 looks down; 15 frames give a charge of 60, which is under 75, so that row lands
        // still.
        Charge(chargeFrames, "look 0 60");
        for (int i = 0; i < 30 && !movePlayer.grounded && !slinging.isBouncing; i++)
        {
            Play(keys);
        }
        if (bounces)
        {
            Assert.Equal(100, Velocity.magnitude, 1);
            Assert.True(Velocity.y > 0);
            Assert.False(movePlayer.grounded);
            Play("12 Space");
            Assert.True(slinging.isBouncing);
            Play("Space");
            Assert.False(slinging.isBouncing);
        }
        else
        {
            Near(Vector3.zero, Velocity);
            Assert.True(movePlayer.grounded);
            Assert.False(slinging.isSlinging);
        }
    }

    /// <summary>Dot i stands where the launch carries the player i frames after release.</summary>
    [Fact]
    public void Aim_dots_show_the_flight_while_charging_and_hide_after()
    {
        Charge(60, "look 180 0");
        Vector3[] dots = Engine.objects.Where(o => o.GetComponent<MeshRenderer>()?.enabled == true).Select(o => o.transform.position).ToArray();
        Assert.Equal(9, dots.Length);
        Vector3 start = Program.player.transform.position;
        Play("");
        Assert.DoesNotContain(Engine.objects, o => o.GetComponent<MeshRenderer>()?.enabled == true);
        foreach (Vector3 dot in dots)
        {
            Play("");
            // The tolerance is 6% of the dot's distance from the held position.
            Near(dot, Program.player.transform.position, 0.06f * (dot - start).magnitude);
        }
    }

    [Fact]
    public void Options_set_60_frames_a_second()
    {
        Begin();
        Play("");
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void R_restarts_scene_0()
    {
        GameObject player = Begin();
        Play("10 W");
        // Engine loads the requested scene at the end of that frame, so Program.player is a new
        // body at (0, 1, 0).
        Play("R");
        Assert.NotSame(player, Program.player);
        Near(new Vector3(0, 1, 0), Program.player.transform.position);
    }

    [Fact]
    public void Escape_quits()
    {
        Begin();
        Assert.False(Program.Play("Escape"));
    }
}
