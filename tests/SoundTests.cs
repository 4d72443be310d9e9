/*
 * Boots the game, checks that the title music plays, then that the menu loop takes first place and
 * fades up to full volume. It also checks that a click sound joins the sound list and leaves it
 * when finished.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    /// <summary>
    /// First sound in SoundManager's list; callers check Count first, since index 0 throws on an
    /// empty list.
    /// </summary>
    static GameObject First => SoundManager.SharedInstance.m_ptrSounds[0];

    [Fact]
    public void TheTitleMusicGivesWayToTheMenuLoopFadedInAndAClickLeavesWhenItEnds()
    {
        Host.Boot();
        Host.Run(0.1f);
        Assert.Contains(SoundManager.SharedInstance.m_ptrSounds, s => s.name == "Kaabil Title_Bg");

        Assert.True(Host.RunUntil(() => SceneName == "_MainPage04" && SoundManager.SharedInstance.m_ptrSounds.Count > 0 && First.name == "MelodyBeatLoop_BG", 10));
        AudioSource loop = First.GetComponent<AudioSource>();
        Assert.True(loop.loop);
        Assert.True(loop.volume < 1f);
        // 2.5 s more is expected to bring the loop up to full volume.
        Host.Run(2.5f);
        Assert.Equal(1f, loop.volume);
        Assert.True(loop.isPlaying);

        Assert.True(Host.Click("Info"));
        Host.Step();
        Assert.Contains(SoundManager.SharedInstance.m_ptrSounds, s => s.name == "auButtonClick");
        Host.Run(1.2f);
        Assert.DoesNotContain(SoundManager.SharedInstance.m_ptrSounds, s => s.name == "auButtonClick");
        Assert.Same(loop.gameObject, First);
        NoErrors();
    }
}
