/*
 * Checks actor staging in a running game. Each test starts a fresh game, enters the story with
 * Game.Play, and then calls ActorManager or ActionManager directly. It advances simulated time
 * with EngineHost.Run and then reads animator layer weights, bools and triggers, transforms and
 * the log. Each Run continues from the state the earlier steps left, so the order and length of
 * the runs are part of what is checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActorTests
{
    static Line Say(string actor, GlobalEnum.ActorEmotion emotion = GlobalEnum.ActorEmotion.Neutral) =>
        new Line { actor = actor, emotion = emotion, textLine = "" };

    /// <summary>
    /// Layer weights are read by index, so the layer name is first turned into its index.
    /// </summary>
    static float Weight(Animator animator, string layer) => animator.GetLayerWeight(animator.GetLayerIndex(layer));

    [Fact]
    public void AnEmotionBlendsItsLayersThenStepsDownAndTalkingFadesInAndOut()
    {
        Game.Start();
        Game.Play();
        var actors = Game.One<ActorManager>();
        actors.SetActor(Say("Main", GlobalEnum.ActorEmotion.Joy_H));
        var main = actors.GetActor("Main").GetComponent<ActorControl>();
        // 0.6 s after Joy_H is set, the blend is expected to be complete on body and mouth, with
        // Neutral at zero.
        EngineHost.Run(0.6f);
        Assert.Equal(1f, Weight(main.animBody, "Joy"));
        Assert.Equal(0f, Weight(main.animBody, "Neutral"));
        Assert.Equal(1f, Weight(main.animMouth, "Joy"));

        // Talk fades in on the actor's own Animator within 1.5 s. After 2.5 s more, the body's Joy
        // weight is expected to have stepped down to half, checked to three decimals.
        EngineHost.Run(1.5f);
        Assert.Equal(1f, Weight(main.GetComponent<Animator>(), "Talk"));
        EngineHost.Run(2.5f);
        Assert.Equal(0.5f, Weight(main.animBody, "Joy"), 3);

        // Stopping talk fades Talk to zero within a second. After 16 s more, the body is back on
        // Neutral and eye movement has mostly blended in.
        actors.CurrentActorStopTalk();
        EngineHost.Run(1f);
        Assert.Equal(0f, Weight(main.GetComponent<Animator>(), "Talk"));
        Assert.False(main.talk);
        EngineHost.Run(16f);
        Assert.Equal(1f, Weight(main.animBody, "Neutral"));
        Assert.True(Weight(main.animEyes, "Neutral_EyeMovement") > 0.5f);
    }

    [Fact]
    public void StagingShowsTheSpeakerMovesTheBackgroundAndRunsTheClock()
    {
        Game.Start();
        Game.Play();
        var actors = Game.One<ActorManager>();
        var background = Game.Find("Canvas/BGPanel").GetComponent<Animator>();
        actors.SetActor(Say("Misty"));
        Assert.True(actors.GetActor("Misty").activeSelf);
        Assert.True(actors.GetActor("Misty").GetComponent<Animator>().GetBool("IsOpen"));
        Assert.True(background.GetCurrentAnimatorStateInfo(0).IsName("Left"));
        // Repeating the speaker who is already shown fires no new background trigger.
        int triggers = background.firedTriggers.Count;
        actors.SetActor(Say("Misty"));
        Assert.Equal(triggers, background.firedTriggers.Count);

        // A new speaker clears Misty's IsOpen at once, but she is deactivated only about a second
        // later, by which time the background has moved to Right.
        actors.SetActor(Say("Narator_Clock"));
        Assert.False(actors.GetActor("Misty").GetComponent<Animator>().GetBool("IsOpen"));
        EngineHost.Run(1.1f);
        Assert.False(actors.GetActor("Misty").activeSelf);
        Assert.True(background.GetCurrentAnimatorStateInfo(0).IsName("Right"));

        GlobalVariables.strAnimActor = "Clock";
        actors.AnimationActorCurrActor();
        Transform clock = actors.GetActor("Narator_Clock").transform.Find("HolderTexBox/Image/Shadow/Clock");
        Assert.True(clock.GetComponent<Animator>().GetBool("IsOpen"));
        Assert.Equal("none", GlobalVariables.strAnimActor);

        // The expected angles fit a clockwise turn: 30 minutes × 6 = 180 degrees for velika, and
        // 3.5 hours × 30 = 105 degrees for mala, which eulerAngles reads back as 360 − 105 = 255.
        actors.ClockSet(3, 30);
        Assert.Equal(255f, clock.Find("mala").localRotation.eulerAngles.z, 3);
        Assert.Equal(180f, clock.Find("velika").localRotation.eulerAngles.z, 3);
        actors.AnimationClock(true);
        EngineHost.Run(1f);
        float minutes = clock.Find("velika").localRotation.eulerAngles.z;
        Assert.NotEqual(360f, minutes);
        actors.AnimationClock(false);
        minutes = clock.Find("velika").localRotation.eulerAngles.z;
        EngineHost.Run(1f);
        Assert.Equal(minutes, clock.Find("velika").localRotation.eulerAngles.z);

        GlobalVariables.strAnimActor = "Phone";
        actors.AnimationActorCurrActor();
        Assert.True(Game.Logged("Neodgovarajuci format funkcije : Phone"));

        // Leaving the clock narrator and coming back within a second must leave it active after
        // the first switch's delay has run out.
        actors.SetActor(Say("Misty"));
        actors.SetActor(Say("Narator_Clock"));
        EngineHost.Run(1.1f);
        Assert.True(actors.GetActor("Narator_Clock").activeSelf);
    }

    [Fact]
    public void AMomentActionShowsItsObject()
    {
        Game.Start();
        Game.Play();
        var actions = Game.One<ActionManager>();
        // A Moment action activates the object under Canvas/Panel/Talk that has the action's name.
        // MomentWithText also writes the value into its Frame/Text, and an unknown name only logs.
        actions.DoAction(new ActionStory { name = "MomentWithText", value = "Case closed" });
        Assert.True(Game.Find("Canvas/Panel/Talk/MomentWithText").activeSelf);
        Assert.Equal("Case closed", Game.Find("Canvas/Panel/Talk/MomentWithText/Frame/Text").GetComponent<Text>().text);
        actions.DoAction(new ActionStory { name = "Moment3", value = "" });
        Assert.True(Game.Find("Canvas/Panel/Talk/Moment3").activeSelf);
        actions.DoAction(new ActionStory { name = "Dance", value = "" });
        Assert.True(Game.Logged("Ne postoji akcija: Dance"));
    }
}
