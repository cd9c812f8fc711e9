/*
 * Checks delivery missions and bonus levels, each opened from the Missions page after buying the
 * first car, so every session starts at 55,000 coins. A mission starts when a trailer's pin is
 * hitched to its connector. It pays when that trailer reaches its own end point and fails when its
 * load hits the ground. Triggers and collisions are sent as scripted steps that name the two
 * objects. Outcomes are read from the balance, the mission counter and the result or end panels.
 */
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>Delivery missions and bonus levels.</summary>
public class MissionTests
{
    /// <summary>
    /// The session is returned undisposed; each caller owns it through its using block.
    /// </summary>
    static GameRun Open(string button)
    {
        GameRun run = new GameRun();
        run.Do("click Purchase", "click Confirm", "click Start", "click Missions", "click " + button, "");
        return run;
    }

    [Fact]
    public void HitchingStartsTheMissionAndTheEndPointPays()
    {
        using (GameRun run = Open("LandSpace_01"))
        {
            // LandSpace_01 holds two missions, and the navigation arrow appears only after
            // hitching.
            Assert.Equal("MISSIONS : 2", Text("MissionLabel"));
            Assert.False(Shown("NavArrow"));
            // Hitching to Connector_1 hides the connector and both flags, links Trailer_1's hinge
            // to the pin's body and aims the arrow at EndPoint_1 within 0.01.
            run.Do("trigger Pin Connector_1", "");
            Assert.False(Shown("Connector_1") || Shown("StartFlag_1") || Shown("PointFlag_1"));
            Assert.Same(Obj("Pin").GetComponent<Rigidbody>(), Get<HingeJoint>("Trailer_1").connectedBody);
            Assert.True(Shown("NavArrow"));
            Vector3 toTarget = (Obj("EndPoint_1").transform.position - Obj("NavArrow").transform.position).normalized;
            Vector3 pointing = Obj("NavArrow").transform.rotation * Vector3.forward;
            Assert.True(Vector3.Distance(toTarget, pointing) < 0.01f);
            // The load starts without gravity and has it about 0.2 seconds after hitching.
            Assert.False(Get<Rigidbody>("Load_1").useGravity);
            run.Wait(0.2f);
            Assert.True(Get<Rigidbody>("Load_1").useGravity);
            // Reaching EndPoint_1 pays 1,000 (55,000 + 1,000 = 56,000) and lowers the counter to
            // 1.
            run.Do("trigger Trailer_1 EndPoint_1");
            Assert.Equal(56000, run.Coins);
            Assert.Equal("+1000", Text("MissionCoin"));
            Assert.False(Shown("NavArrow") || Shown("FinishFlag_1"));
            Assert.Equal("MISSIONS : 1", Text("MissionLabel"));
            // A repeated arrival, the other trailer at the wrong point and the delivered load
            // hitting the ground pay nothing and raise no error.
            run.Do("trigger Trailer_1 EndPoint_1", "trigger Trailer_2 EndPoint_1", "collide Load_1 3 - Ground");
            Assert.Equal(56000, run.Coins);
            Assert.False(Shown("MissionErrorPanel"));
            run.Wait(2.1f);
            Assert.False(Shown("MissionSuccessPanel"));
            // The second mission pays 2,000, making 58,000; the result shows two successes, no
            // errors, a bonus of 1,000 + 2,000 = 3,000 and hidden controls.
            run.Do("trigger Pin Connector_2", "trigger Trailer_2 EndPoint_2");
            Assert.Equal(58000, run.Coins);
            Assert.True(Shown("MissionResult"));
            Assert.False(Shown("Controls") || Shown("Buttons"));
            Assert.Equal("2", Text("ResultTotal"));
            Assert.Equal("2", Text("ResultSuccess"));
            Assert.Equal("0", Text("ResultError"));
            Assert.Equal("3000", Text("ResultBonus"));
            run.Do("click ResultHome", "");
            Assert.Equal("Main", Scene);
        }
    }

    [Fact]
    public void ADroppedLoadFailsItsOwnMissionOnceAndTheResultCountsIt()
    {
        using (GameRun run = Open("LandSpace_01"))
        {
            // Load_2 on the ground fails mission 2 even with only Trailer_1 hitched; Trailer_2
            // loses its hinge while Trailer_1 keeps one.
            run.Do("trigger Pin Connector_1", "collide Load_2 3 - Ground");
            Assert.False(Shown("NavArrow"));
            Assert.True(Shown("MissionErrorPanel"));
            Assert.Equal("MISSIONS : 1", Text("MissionLabel"));
            Assert.NotNull(Get<HingeJoint>("Trailer_1"));
            Assert.Null(Get<HingeJoint>("Trailer_2"));
            // A second drop of Load_2 and Load_1 hitting a wall do not lower the counter again.
            run.Do("collide Load_2 3 - Ground", "collide Load_1 3 - Wall");
            Assert.Equal("MISSIONS : 1", Text("MissionLabel"));
            // EndPoint_2 is not Trailer_1's point, so the arrival pays nothing.
            run.Do("trigger Trailer_1 EndPoint_2");
            Assert.Equal(55000, run.Coins);
            // Load_1 on the ground fails the last mission, giving two errors and no bonus; a later
            // arrival still pays nothing.
            run.Do("collide Load_1 3 - Ground");
            Assert.True(Shown("MissionResult"));
            Assert.Equal("0", Text("ResultSuccess"));
            Assert.Equal("2", Text("ResultError"));
            Assert.Equal("0", Text("ResultBonus"));
            run.Do("trigger Trailer_1 EndPoint_1");
            Assert.Equal(55000, run.Coins);
        }
    }

    [Fact]
    public void FailingTheLastMissionAfterASuccessCountsBoth()
    {
        using (GameRun run = Open("LandSpace_01"))
        {
            // One success worth 1,000 followed by a failure ends the level with one of each.
            run.Do("trigger Trailer_1 EndPoint_1", "collide Load_2 3 - Ground");
            Assert.Equal("1", Text("ResultSuccess"));
            Assert.Equal("1", Text("ResultError"));
            Assert.Equal("1000", Text("ResultBonus"));
        }
    }

    [Fact]
    public void MissionPauseRestartAndMainWithTheForcedInterstitial()
    {
        using (GameRun run = Open("LandSpace_03"))
        {
            // LandSpace_03 holds four missions; pausing hides the controls and Continue brings
            // them back.
            Assert.Equal("MISSIONS : 4", Text("MissionLabel"));
            run.Do("click Pause");
            Assert.True(Shown("PausePanel") && !Shown("Controls"));
            run.Do("click Continue");
            Assert.True(Shown("Controls") && !Shown("PausePanel"));
            run.Do("click Pause", "click PauseRestart", "");
            Assert.Equal("LandSpace_03", Scene);
            // With showTogle set and the ad loaded, going to Main from the pause panel shows the
            // interstitial.
            AdmobManager.showTogle = true;
            AdmobManager.loadAdmob();
            run.Do("click Pause", "click PauseMain", "");
            Assert.True(run.Logged("InterstitialAd.Show"));
            Assert.Equal("Main", Scene);
        }
    }

    [Fact]
    public void ReachingTheBonusEndPaysOnceAndTheFirstOutcomeStands()
    {
        using (GameRun run = Open("Bonus_01"))
        {
            // The bonus load stays kinematic until the pin is hitched and then falls under
            // gravity.
            Assert.True(Get<Rigidbody>("BonusLoad").isKinematic);
            run.Do("trigger Pin Connector");
            Assert.False(Get<Rigidbody>("BonusLoad").isKinematic);
            Assert.True(Get<Rigidbody>("BonusLoad").useGravity);
            // Reaching EndBonusPoint shows success, hides the controls and pays 5,000 (55,000 +
            // 5,000 = 60,000); a second arrival or a later ground hit neither pays nor changes the
            // outcome.
            run.Do("trigger Trailer EndBonusPoint");
            Assert.True(Shown("SuccessText") && !Shown("ErrorText"));
            Assert.False(Shown("Controls"));
            Assert.Equal(60000, run.Coins);
            run.Do("trigger Trailer EndBonusPoint", "collide BonusLoad 2 - Ground");
            Assert.Equal(60000, run.Coins);
            Assert.True(Shown("SuccessText") && !Shown("ErrorText"));
            run.Do("click EndMain", "");
            Assert.Equal("Main", Scene);
        }
    }

    [Fact]
    public void ALoadOnTheGroundFailsTheBonusAndALaterSuccessPaysNothing()
    {
        using (GameRun run = Open("Bonus_02"))
        {
            // The load on the ground fails the bonus; a later arrival keeps the error and pays
            // nothing.
            run.Do("trigger Pin Connector", "collide BonusLoad 2 - Ground");
            Assert.True(Shown("ErrorText") && !Shown("SuccessText"));
            run.Do("trigger Trailer EndBonusPoint");
            Assert.True(Shown("ErrorText") && !Shown("SuccessText"));
            Assert.Equal(55000, run.Coins);
            // TryAgain starts with its collider off and a countdown of about five seconds; after
            // 5.1 seconds it reads TRY AGAIN and its click reloads BonusLevel_02 with the end
            // panel hidden.
            Assert.False(Get<BoxCollider>("TryAgain").enabled);
            Assert.Matches(@"^0:00:0[45]$", Text("TryAgainText"));
            run.Do("click TryAgain", "");
            Assert.Equal("BonusLevel_02", Scene);
            run.Do("wait 5.1");
            Assert.Equal("TRY AGAIN", Text("TryAgainText"));
            run.Do("click TryAgain", "");
            Assert.Equal("BonusLevel_02", Scene);
            Assert.False(Shown("EndPanel"));
        }
    }

    [Fact]
    public void BonusPauseContinueAndExit()
    {
        using (GameRun run = Open("Bonus_01"))
        {
            // Pausing hides the buttons; Continue shows the buttons and controls again, and
            // PauseExit returns to Main.
            run.Do("click Pause");
            Assert.True(Shown("PausePanel") && !Shown("Buttons"));
            run.Do("click Continue");
            Assert.True(Shown("Buttons") && Shown("Controls"));
            run.Do("click Pause", "click PauseExit", "");
            Assert.Equal("Main", Scene);
        }
    }
}
