/*
 * Checks animated screen effects and the Anima2D IK samples by building a scene through the
 * GameTest helpers and advancing time with Host.Frame or Host.Run. The tests then read transforms,
 * colours and printed output. Values that rise and fall are sampled over a span of frames by
 * range, so a pulse is judged by its lowest and highest value rather than by one frame. Done
 * receives a completion call by method name, so a test can tell whether and when a fade reported
 * back. Each test ends with noErrors.
 */
using System;
using Anima2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Screen effects and the Anima2D IK.</summary>
public class EffectsTests : GameTest
{
    /// <summary>
    /// Target for a completion message sent by name: FadingGraphic is told to call "finished" on
    /// this object, and the string it passes lands in got.
    /// </summary>
    public class Done : MonoBehaviour
    {
        /// <summary>
        /// Stays null until finished is called, which is how the fade test tells that no call has
        /// come yet.
        /// </summary>
        public string got;
        public void finished(string param) { got = param; }
    }

    // Smallest and largest value of f over the frames of `seconds`.
    static (float min, float max) range(Func<float> f, float seconds)
    {
        // Starting min at float.MaxValue and max at float.MinValue lets the first sample replace
        // both; if seconds is zero or less the loop never runs and these extremes are returned as
        // they are.
        float min = float.MaxValue, max = float.MinValue;
        // Counts seconds in steps of 1/30 and advances one host frame per step, so 4.5 gives about
        // 135 frames; f is read after each frame.
        for (float t = 0; t < seconds; t += 1f / 30)
        {
            Host.Frame();
            min = Math.Min(min, f());
            max = Math.Max(max, f());
        }
        return (min, max);
    }

    [Fact]
    public void TitleLogoPulsesTintCyclesAndCameraKeeps10By16()
    {
        title();
        Camera cam = Camera.main;
        // 0.625 is 10 divided by 16, the width-to-height ratio the test name refers to; the rect
        // check confirms it fills the whole screen rather than being letterboxed.
        Assert.Equal(0.625f, cam.aspect, 3);
        Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);
        Assert.Equal(0.448f, cam.orthographicSize, 3);
        Transform logo = GameObject.Find("Logo").transform;
        // Over 4.5 seconds the logo's x scale has to rise above 1.04 and also fall below 1.01, so
        // a logo stuck at either size fails.
        var scale = range(() => logo.localScale.x, 4.5f);
        Assert.True(scale.max > 1.04f && scale.min < 1.01f, scale.ToString());
        Image bg = GameObject.Find("Background").GetComponent<Image>();
        Color before = bg.color;
        // Only a change is asserted: after 40 seconds the background colour must differ from what
        // it was before.
        Host.Run(40f);
        Assert.NotEqual(before, bg.color);
        noErrors();
    }

    [Fact]
    public void HighlightsPulseAndAbilityButtonBounces()
    {
        PlayerController pc = startFloor();
        SpriteRenderer player = pc.transform.Find("PlayerHighlight").GetComponent<SpriteRenderer>();
        // The highlight alpha must drop below 0.1 and climb above 0.5 within 3 seconds, so both
        // ends of the pulse are covered.
        var a = range(() => player.color.a, 3f);
        Assert.True(a.min < 0.1f && a.max > 0.5f, a.ToString());
        SpriteRenderer enemy = GameManager.generateNewAIActor("Slime").transform.Find("Highlight").GetComponent<SpriteRenderer>();
        a = range(() => enemy.color.a, 4f);
        Assert.True(a.min < 0.1f && a.max > 0.5f, a.ToString());

        Transform button = GameObject.Find("PlayerAbility").transform;
        float y = button.localPosition.y;
        // A zero cooldown followed by a shallow refresh of the bottom bar makes the ability button
        // bounce; its rise above the start height must go past 14 units.
        pc.mySkill.cooldown = 0;
        GameObject.Find("Canvas").GetComponent<BottomNavUIController>().updateBottomNavShallow();
        var b = range(() => button.localPosition.y - y, 2f);
        Assert.True(b.max > 14f, b.ToString());
        // With the cooldown back at 3 and the bar refreshed, the button has to settle at exactly
        // its first height after one second, not merely close to it.
        pc.mySkill.cooldown = 3;
        GameObject.Find("Canvas").GetComponent<BottomNavUIController>().updateBottomNavShallow();
        Host.Run(1f);
        Assert.Equal(y, button.localPosition.y);

        Image tint = GameObject.Find("DayNightCycle").GetComponent<Image>();
        Color before = tint.color;
        Host.Run(40f);
        Assert.NotEqual(before, tint.color);
        noErrors();
    }

    [Fact]
    public void HarvestShakesAndFloatsTextThatRisesFadesAndGoes()
    {
        PlayerController pc = startFloor();
        Harvestable h = null;
        foreach (GameObject o in GameManager.interactibleMap)
        {
            if (o && !h) h = o.GetComponent<Harvestable>();
        }
        // With health at 100 a single harvest hit leaves the object standing, so it stays in place
        // long enough for its shake to be measured.
        h.health = 100;
        Vector3 at = h.transform.position;
        h.actedUpon(pc);
        // Over 0.1 s the object must move more than 0.001 from its start; after 0.3 s more it must
        // sit exactly where it began, which depends on the shake restoring its origin when it
        // finishes.
        var shake = range(() => (h.transform.position - at).magnitude, 0.1f);
        Assert.True(shake.max > 0.001f, shake.ToString());
        Host.Run(0.3f);
        Assert.Equal(at, h.transform.position);

        // The floating text is a direct child of the canvas, and its label must start with a minus
        // sign.
        Transform text = GameObject.Find("Canvas").transform.Find("FloatingText");
        Text t = text.GetComponent<Text>();
        Assert.StartsWith("-", t.text);
        float y = text.position.y, alpha = t.color.a;
        Host.Run(0.8f);
        // After 0.8 s it must be both higher and more transparent than when first read.
        Assert.True(text.position.y > y && t.color.a < alpha);
        Host.Run(1f);
        // Once it has been destroyed, Unity's overloaded equality makes the stale Transform
        // reference compare equal to null.
        Assert.True(text == null);
        noErrors();
    }

    [Fact]
    public void SaveNotificationFadesInThenOutAfterTheFloorIsSaved()
    {
        startFloor();
        Image note = GameObject.Find("SaveNotification").GetComponent<Image>();
        Assert.Equal(1f, note.color.a);
        Host.Run(2f);
        Assert.Equal(0f, note.color.a);
        noErrors();
    }

    [Fact]
    public void FadingGraphicFadesInCallsCompletionAndFadesOut()
    {
        var g = new GameObject("Fader");
        Image image = g.AddComponent<Image>();
        FadingGraphic fader = g.AddComponent<FadingGraphic>();
        Done done = new GameObject("Done").AddComponent<Done>();
        // A one-second fade-in that names Done's method and passes "in". Halfway through, alpha
        // must lie between 0.2 and 0.8 and no call must have come; 1.1 s in, alpha is 1 and got is
        // "in".
        fader.fadeIn(1f, done.gameObject, "finished", "in");
        Host.Run(0.5f);
        Assert.InRange(image.color.a, 0.2f, 0.8f);
        Assert.Null(done.got);
        Host.Run(0.6f);
        Assert.Equal(1f, image.color.a);
        Assert.Equal("in", done.got);
        // The fade-out is given no completion target, and after 1.1 s alpha must be exactly 0.
        fader.fadeOut(1f);
        Host.Run(1.1f);
        Assert.Equal(0f, image.color.a);
        noErrors();
    }

    /// <summary>
    /// Compares positions within a distance of 0.01, so small float error from the IK solve still
    /// counts as a match.
    /// </summary>
    static bool near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;

    [Fact]
    public void IkExampleLimbAndCcdReachTargetsAndControlFollowsBone()
    {
        // printed captures what IkExample.Main writes, and the two lines report each chain's
        // target and the tip it reached.
        string output = printed(() => IkExample.Main(new string[0]));
        Assert.Contains("ArmIk: target (-1.00, 1.00), tip (-1.00, 1.00)", output);
        Assert.Contains("TailIk: target (4.00, 2.00), tip (4.00, 2.00)", output);
        // Rig.scene stays loaded: its flipped limb bends the elbow the other way.
        Bone2D forearm = GameObject.Find("Arm/Forearm").GetComponent<Bone2D>(), tip = GameObject.Find("Tail/Tail1/Tail2").GetComponent<Bone2D>();
        Transform armTarget = GameObject.Find("ArmTarget").transform, tailTarget = GameObject.Find("TailTarget").transform;
        Transform control = GameObject.Find("Control").transform;
        Ik2D arm = GameObject.Find("ArmIk").GetComponent<Ik2D>();
        // With the limb still flipped, the elbow sits at (-1, 0, 0); the control object must match
        // the tail tip's position and rotation exactly.
        Assert.True(near(forearm.transform.position, new Vector3(-1, 0, 0)));
        Assert.Equal(tip.transform.position, control.position);
        Assert.Equal(tip.transform.rotation, control.rotation);
        ((IkSolver2DLimb)arm.solver).flip = false;
        // Once flip is cleared, 0.2 s of frames let the solver rebend the arm: the forearm end
        // reaches the target and the elbow moves over to (0, 1, 0).
        Host.Run(0.2f);
        Assert.True(near(forearm.endPosition, armTarget.position) && near(forearm.transform.position, new Vector3(0, 1, 0)));

        // Out of reach: both chains stretch straight toward their targets.
        armTarget.position = new Vector3(-3, -3, 0);
        tailTarget.position = new Vector3(5, 10, 0);
        Host.Run(1f);
        // The target lies on the diagonal, and the forearm end stops 2 units from the origin along
        // it: 2 divided by the square root of 2 gives about 1.414 on each axis.
        Assert.True(near(forearm.endPosition, new Vector3(-1.414f, -1.414f, 0)));
        // The tip and Tail1 share x = 5 and differ only in y, so the tail points straight up
        // toward (5, 10).
        Assert.True(near(tip.endPosition, new Vector3(5, 3, 0)) && near(GameObject.Find("Tail/Tail1").transform.position, new Vector3(5, 1, 0)));
        Assert.Equal(tip.transform.position, control.position);
        // After this run the arm's Ik2D component must be disabled.
        Assert.False(arm.enabled);
        noErrors();
    }
}
