/*
 * Plays each mode through GameHost and Play, reading positions, scores and singletons, and calls
 * ComboManager, RhythmBallSpawner, GameState and LoopManager directly to pin down their rules.
 * Scene 4 stands for a running game and 5 for the one reached after a loss, and Random.InitState
 * is called where a result needs a given draw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Play in the four modes, and the rules it rests on.</summary>
public class PlayTests
{
    static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }

    /// <summary>
    /// Only balls whose IsActive is set count as flying.
    /// </summary>
    static List<RhythmBall> Flying() { return Object.FindObjectsOfType<RhythmBall>().Where(b => b.IsActive).ToList(); }

    [Fact]
    public void ClassicSendsBallsFromAboveAndBelowThatTheRightColourCatches()
    {
        GameHost host = Play.Game("btn_classic");
        // A tap at that screen point does not start the countdown.
        host.Run("tap 50 1900");
        host.Wait(1f);
        Assert.Equal("", Play.Text("CountDown"));
        Play.Go(host);
        Assert.Equal("goldTeethEasy", GameModeManager.level);
        host.Run("tap right");
        host.Wait(0.3f);
        // One tap right puts the blue ball below.
        Assert.True(Position("ballBlue").y < -0.9f);

        HashSet<string> sides = new HashSet<string>();
        HashSet<string> clips = new HashSet<string>();
        AudioSource music = Find<SoundManager>().GetComponent<AudioSource>();
        // 400 steps of 0.1 s give 40 s of auto play, recording the ball sides and the music clip
        // at each step.
        for (int i = 0; i < 400; i++)
        {
            Play.AutoPlay(host, 0.1f);
            foreach (RhythmBall ball in Flying()) sides.Add(ball.transform.position.y > 0 ? "above" : "below");
            if (music.isPlaying) clips.Add(music.clip.name);
            int score = Score();
            if (score > 0 && score < 30)
            {
                Assert.Equal(score.ToString(), Play.Text("Score"));
                // Below the unlock the progress bar fills to score/30 within three decimals; a
                // score of 15 gives 0.5.
                Assert.Equal(score / 30f, GameObject.Find("ProgressBar").GetComponent<Image>().fillAmount, 3);
            }
        }
        Assert.Equal(4, Engine.ActiveScene);
        Assert.Equal(new[] { "above", "below" }, sides.OrderBy(s => s));
        // At least two goldTeeth clips means that the music changed loop during the run.
        Assert.True(clips.Count(c => c.StartsWith("goldTeeth")) >= 2, string.Join(",", clips));
        Assert.True(Score() > 30);

        Assert.True(Play.Until(host, 30f, () => Engine.ActiveScene != 4));
        host.Wait(1f);
        Assert.Equal("Game Over", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NinetyDegreesTurnsByQuartersAndMeetsOnlyBallsOfItsDirection()
    {
        GameHost host = Play.Game("btn_90");
        // In 90Degrees blue starts up; a lone blue ball from the left ends the run in scene 5 with
        // nothing scored.
        Assert.True(Position("ballBlue").y > 0.9f);
        Find<RhythmBallSpawner>().SpawnBall("left", "blue", false, string.Empty);
        Assert.True(Play.Until(host, 5f, () => Engine.ActiveScene == 5));
        Assert.Equal(0, Score());

        host = Play.Game("btn_90");
        Play.Go(host);
        Assert.Equal("sparks", GameModeManager.level);
        host.Run("tap right");
        host.Wait(0.2f);
        // Each tap turns a quarter: right moves blue from up to the right, and left brings it back
        // up.
        Assert.True(Position("ballBlue").x > 0.9f);
        host.Run("tap left");
        host.Wait(0.2f);
        Assert.True(Position("ballBlue").y > 0.9f);

        HashSet<string> sides = new HashSet<string>();
        for (int i = 0; i < 200; i++)
        {
            Play.AutoPlay(host, 0.1f);
            foreach (RhythmBall ball in Flying())
            {
                Vector3 p = ball.transform.position;
                // Each ball is filed by its larger coordinate, so (0.2, -1.5) counts as down.
                sides.Add(Mathf.Abs(p.x) > Mathf.Abs(p.y) ? (p.x > 0 ? "right" : "left") : (p.y > 0 ? "up" : "down"));
            }
        }
        Assert.Equal(4, Engine.ActiveScene);
        // xUnit's Subset takes the superset first, so this asserts that all four directions were
        // seen.
        Assert.Subset(sides, new HashSet<string> { "up", "down", "left", "right" });
        Assert.True(Score() > 0);
    }

    [Fact]
    public void TapNHoldTurnsFasterWhileHeldAndSendsBallsFromAnyAngle()
    {
        GameHost host = Play.Game("btn_tapNHold");
        Play.Go(host);
        Assert.Equal("fashionShopping", GameModeManager.level);
        Transform player = GameObject.Find("Player").transform;
        List<float> turns = new List<float>();
        // Engine.Press holds a touch while Frame steps one frame at a time.
        Engine.Press(900, 960);
        for (int i = 0; i < 20; i++)
        {
            float before = player.eulerAngles.z;
            Engine.Frame(GameHost.FrameTime);
            // The turn is the drop in z, wrapped: from 3° to 358° gives (3 - 358 + 360) % 360 = 5.
            turns.Add((before - player.eulerAngles.z + 360f) % 360f);
        }
        Engine.Release();
        Engine.Frame(GameHost.FrameTime);
        // The first held frame turns 5°, and by the twentieth frame the turn is more than 5°
        // larger, so holding speeds it up.
        Assert.Equal(5f, turns[0], 3);
        Assert.True(turns[19] > turns[0] + 5f);
        float start = player.eulerAngles.z;
        // A fresh press turns 5° again, so the speed falls back once the touch is released.
        Engine.Press(900, 960);
        Engine.Frame(GameHost.FrameTime);
        Engine.Release();
        Assert.Equal(5f, (start - player.eulerAngles.z + 360f) % 360f, 3);

        bool opposite = false, oblique = false;
        for (int i = 0; i < 180 && Engine.ActiveScene == 4; i++)
        {
            host.Wait(GameHost.FrameTime);
            List<Vector3> p = Flying().Select(b => b.transform.position).ToList();
            // Opposite means two balls mirrored through the centre with |x|+|y| above 1; oblique
            // means a ball with both coordinates past 0.5.
            opposite |= p.Any(a => p.Any(b => Mathf.Abs(a.x + b.x) < 0.01f && Mathf.Abs(a.y + b.y) < 0.01f && Mathf.Abs(a.x) + Mathf.Abs(a.y) > 1f));
            oblique |= p.Any(a => Mathf.Abs(a.x) > 0.5f && Mathf.Abs(a.y) > 0.5f);
        }
        Assert.True(opposite);
        Assert.True(oblique);
    }

    [Fact]
    public void MixedSwitchesModeMidRunAndFilesTheScoreUnderMixed()
    {
        GameHost host = Play.Game("btn_mixed");
        Assert.Equal("afterglow", GameModeManager.level);
        Play.Go(host);
        // Plays until the mode leaves classic; the first switch must go to 90Degrees, fire
        // transition2 and leave the player at 0°.
        Play.AutoPlay(host, 30f, () => GameModeManager.currentGameMode != "classic");
        Assert.Equal("90Degrees", GameModeManager.currentGameMode);
        Assert.Contains("transition2", Find<TransitionAnimator>().GetComponent<Animator>().triggers);
        host.Wait(0.3f);
        Assert.Equal(0f, GameObject.Find("Player").transform.eulerAngles.z, 0);

        int score = Score();
        Assert.True(Play.Until(host, 60f, () => Engine.ActiveScene != 4));
        host.Wait(1f);
        // The run files its best under mixed and leaves the classic highscore at 0.
        Assert.True(PlayerPrefsManager.getInstance().GetHighscore("mixed") >= score);
        Assert.Equal(0, PlayerPrefsManager.getInstance().GetHighscore("classic"));
        Assert.Contains("gameOvermixed", Play.Events());

        // After a mode switch, combo power-ups come again (seed 6: one comes within 5 s).
        host = Play.Game("btn_mixed");
        // Seeding after the scene loads and before Go fixes the random draws that the note above
        // counts on.
        Random.InitState(6);
        Play.Go(host);
        Play.AutoPlay(host, 30f, () => GameModeManager.currentGameMode != "classic");
        List<ComboPowerup> before = Object.FindObjectsOfType<ComboPowerup>().ToList();
        // Except(before) keeps only the power-ups that came after the switch.
        Play.AutoPlay(host, 5f, () => Object.FindObjectsOfType<ComboPowerup>().Except(before).Any());
        Assert.NotEmpty(Object.FindObjectsOfType<ComboPowerup>().Except(before));
    }

    [Fact]
    public void CaughtComboItemsRaiseTheMultiplierWithItsPopUp()
    {
        GameHost host = Play.Game("btn_classic");
        Play.Go(host);
        ComboManager combo = Find<ComboManager>();
        bool popUp = false;
        // Plays up to 300 steps of 0.1 s until the multiplier reaches 2, noting whether a
        // ComboPopUp ever appeared.
        for (int i = 0; i < 300 && combo.multiplier < 2; i++)
        {
            Play.AutoPlay(host, 0.1f);
            popUp |= Object.FindObjectsOfType<ComboPopUp>().Length > 0;
        }
        Assert.True(combo.multiplier >= 2);
        Assert.True(popUp || Object.FindObjectsOfType<ComboPopUp>().Length > 0);
        int before = Score(), multiplier = combo.multiplier;
        Play.AutoPlay(host, 10f, () => Score() != before);
        // The next score change adds the multiplier: at 12 with a multiplier of 2 the score goes
        // to 14.
        Assert.Equal(before + multiplier, Score());
    }

    [Fact]
    public void ComboStepsAtFiveTenAndEachTenUpToEightAndResets()
    {
        Play.Game("btn_classic");
        ComboManager combo = Find<ComboManager>();
        Dictionary<int, int> steps = new Dictionary<int, int>();
        for (int i = 1; i <= 70; i++)
        {
            combo.Combo("blue", true, Vector3.zero);
            steps[i] = combo.multiplier;
        }
        // Pairs catches with the multiplier: 4 gives 1, 5 gives 2, 10 gives 3, 20 gives 4, then
        // one more for each ten up to 8 at 60, which 70 keeps.
        Assert.Equal(new[] { 1, 2, 2, 3, 3, 4, 5, 6, 7, 8, 8 }, new[] { 4, 5, 9, 10, 19, 20, 30, 40, 50, 60, 70 }.Select(i => steps[i]));
        Assert.NotEmpty(Object.FindObjectsOfType<ComboPopUp>());
        // A miss with the other colour drops the multiplier to 1.
        combo.Combo("orange", false, Vector3.zero);
        Assert.Equal(1, combo.multiplier);
        combo.SetCombo(1, Vector3.zero);
        Assert.Equal(1, combo.multiplier);
    }

    [Theory]
    [InlineData(1, 4)]
    [InlineData(5, 6)]
    [InlineData(7, 8)]
    public void AComboPowerUpSetsTheNextTier(int current, int expected)
    {
        GameHost host = Play.Game("btn_classic");
        ComboManager combo = Find<ComboManager>();
        if (current > 1) combo.SetCombo(current, Vector3.zero);
        Find<RhythmBallSpawner>().SpawnComboPowerup("up");
        // The power-up shows the tier it will give, less one: a tier of 4 shows multiplicator3.
        Assert.Equal("multiplicator" + (expected - 1), Find<ComboPowerup>().multiplicatorSpriteRenderer.sprite.name);
        // Once the power-up is gone the multiplier has jumped from current to expected, for
        // example from 5 to 6.
        Assert.True(Play.Until(host, 5f, () => Find<ComboPowerup>() == null));
        Assert.Equal(expected, combo.multiplier);
    }

    [Fact]
    public void ComboItemMetByTheOtherColourResetsTheMultiplier()
    {
        GameHost host = Play.Game("btn_classic");
        ComboManager combo = Find<ComboManager>();
        combo.SetCombo(3, Vector3.zero);
        Find<RhythmBallSpawner>().SpawnComboItem("up", "orange");
        // An orange item from above meets the blue ball there; it resets the multiplier from 3 to
        // 1, but the run goes on in scene 4.
        Assert.True(Play.Until(host, 5f, () => Find<ComboObstacles>() == null));
        Assert.Equal(1, combo.multiplier);
        Assert.Equal(4, Engine.ActiveScene);
    }

    [Fact]
    public void DifficultyStepsUpWithTheScoreAndTakesTheHarderTables()
    {
        Play.Game("btn_classic");
        GameState state = GameState.getInstance();
        int[] levels = new int[1002];
        for (int i = 1; i <= 1001; i++)
        {
            state.increaseScore();
            levels[i] = state.DifficultyLevel;
        }
        // Classic steps up after 250, 500 and 1000 points: 250 gives 1, 251 gives 2 and 1001 gives
        // 4.
        Assert.Equal(new[] { 1, 2, 2, 3, 3, 4 }, new[] { 250, 251, 500, 501, 1000, 1001 }.Select(i => levels[i]));

        // TapNHold steps up sooner, past 100, 300 and 500; the mode is set back to classic
        // afterwards for the loop checks.
        GameModeManager.currentGameMode = "TapNHold";
        state.reset();
        for (int i = 1; i <= 101; i++) state.increaseScore();
        Assert.Equal(2, state.DifficultyLevel);
        for (int i = 102; i <= 301; i++) state.increaseScore();
        Assert.Equal(3, state.DifficultyLevel);
        for (int i = 302; i <= 501; i++) state.increaseScore();
        Assert.Equal(4, state.DifficultyLevel);
        GameModeManager.currentGameMode = "classic";

        LoopManager loops = Find<LoopManager>();
        for (int i = 0; i < 10; i++)
        {
            loops.Reset();
            // Two draws at difficulty 1 never hold 'r' or '1', while a draw at difficulty 2 holds
            // one of them, checked over ten resets.
            string easy = new string(loops.GetNextValues("goldTeethEasy", 1)) + new string(loops.GetNextValues("goldTeethEasy", 1));
            Assert.DoesNotContain('r', easy);
            Assert.DoesNotContain('1', easy);
            string hard = new string(loops.GetNextValues("goldTeethEasy", 2));
            Assert.True(hard.Contains('r') || hard.Contains('1'));
        }
    }

    [Fact]
    public void LoopsChainAsTheirMatrixAllowsAndEachClipFollowsItsLoop()
    {
        Play.Game("btn_90");
        LoopManager loops = Find<LoopManager>();
        loops.Reset();
        // Twelve draws build the loop sequence, which must begin 0, 1, 2.
        for (int i = 0; i < 12; i++) loops.GetNextValues("sparks", 1);
        Assert.Equal(new[] { 0, 1, 2 }, loops.Sequence.Take(3));
        Dictionary<int, int[]> allowed = new Dictionary<int, int[]>
        {
            { 2, new[] { 3, 5 } }, { 3, new[] { 4 } }, { 4, new[] { 5, 6 } }, { 5, new[] { 6, 7 } },
            { 6, new[] { 7 } }, { 7, new[] { 8 } }, { 8, new[] { 2, 3 } },
        };
        // From index 2 on, each next loop must be one the map allows after it; after 4 comes 5 or
        // 6.
        for (int i = 2; i < loops.Sequence.Count - 1; i++)
            Assert.Contains(loops.Sequence[i + 1], allowed[loops.Sequence[i]]);
        // The clip calls walk the same sequence from its second entry, so the first call returns
        // sparks1.
        for (int i = 1; i < loops.Sequence.Count; i++)
            Assert.Equal("sparks" + loops.Sequence[i], loops.GetNextClip("sparks").name);
    }

    [Fact]
    public void ABallOfTheOtherColourEndsTheRunUnlessItHitsInTheSameMomentAsAnother()
    {
        GameHost host = Play.Game("btn_classic");
        RhythmBallSpawner spawner = Find<RhythmBallSpawner>();
        // Blue starts up in classic, so the ball from above meets blue and the one from below
        // meets orange; arriving together, they score 2 and the run goes on.
        spawner.SpawnBall("up", "blue", false, string.Empty);
        spawner.SpawnBall("down", "blue", false, string.Empty);
        host.Wait(4f);
        Assert.Equal(4, Engine.ActiveScene);
        Assert.Equal(2, Score());

        // A lone blue ball from below ends the run.
        spawner.SpawnBall("down", "blue", false, string.Empty);
        host.Wait(4f);
        Assert.NotEqual(4, Engine.ActiveScene);
    }

    [Fact]
    public void PauseFreezesTheGameAndResumesWhereItStopped()
    {
        GameHost host = Play.Game("btn_classic");
        Play.Go(host);
        Play.AutoPlay(host, 10f, () => Find<GameManager>().GameIsRunning);
        AudioSource music = Find<SoundManager>().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        RhythmManager rhythm = Find<RhythmManager>();

        // The pause button's label, in brackets, shows the action it offers next.
        Assert.Contains("btn_pause[resume]", host.Run("click btn_pause"));
        int beat = rhythm.currentBeat;
        List<Vector3> places = Flying().Select(b => b.transform.position).ToList();
        host.Wait(2f);
        Assert.Equal(0f, Time.timeScale);
        // While paused, the time scale is 0, the beat and the ball places stay still and the music
        // stops.
        Assert.Equal(beat, rhythm.currentBeat);
        Assert.Equal(places, Flying().Select(b => b.transform.position));
        Assert.False(music.isPlaying);
        Assert.Contains("Game Paused", Play.Events());

        Assert.Contains("btn_pause[pause]", host.Run("click btn_pause"));
        host.Wait(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(beat, rhythm.currentBeat);
        Assert.True(music.isPlaying);
    }

    /// <summary>Seeds chosen so that the power-up comes from below (3) or from above (1).</summary>
    [Theory]
    [InlineData(3)]
    [InlineData(1)]
    public void ASlowMotionPowerUpSlowsTimeForTheOrangeBallAndEndsTheRunForTheBlue(int seed)
    {
        GameHost host = Play.Game("btn_classic");
        Random.InitState(seed);
        Find<GameManager>().SpawnPowerUp();
        host.Wait(GameHost.FrameTime);
        // Orange waits below at the start, so a power-up from below is met by orange.
        bool fromBelow = Find<Powerup>().transform.position.y < 0;
        Assert.Equal(seed == 3, fromBelow);
        host.Wait(2f);
        if (!fromBelow)
        {
            host.Wait(1f);
            Assert.Equal("Game Over", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            return;
        }
        // The slow motion holds time at 0.4 past 12 s in all and ends by 13.5 s, leaving the timer
        // bar empty.
        Assert.Equal(0.4f, Time.timeScale);
        Assert.True(Find<GameManager>().SlowMotionActive);
        Assert.True(GameObject.Find("SlowMotionTimer").GetComponent<Image>().fillAmount > 0f);
        host.Wait(10f);
        Assert.Equal(0.4f, Time.timeScale);
        host.Wait(1.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find<GameManager>().SlowMotionActive);
        Assert.Equal(0f, GameObject.Find("SlowMotionTimer").GetComponent<Image>().fillAmount);

        // AutoCollect(1f) runs time at 4 and ends between 0.9 and 1.1 s later.
        Find<GameManager>().AutoCollect(1f);
        Assert.Equal(4f, Time.timeScale);
        host.Wait(0.9f);
        Assert.True(Find<GameManager>().AutoCollectActive);
        host.Wait(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find<GameManager>().AutoCollectActive);
    }
}
