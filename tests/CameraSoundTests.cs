/*
 * Tests of the camera and sound setup: the switch to the shake camera on a hit, the orthographic
 * size chosen for each screen height, the shake noise built from a direction, level music, and the
 * end scene's sound and close. Cam maps a name to one of the two virtual cameras held by
 * VCamSwitch.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

public class CameraSoundTests : Play
{
    /// <summary>
    /// Any name other than VCam gives the shake camera.
    /// </summary>
    static CinemachineVirtualCamera Cam(string name) =>
        name == "VCam" ? VCamSwitch.Instance.mainVcam : VCamSwitch.Instance.ShakeVcam;

    [Fact]
    public void HitsSwitchToTheShakeCamera()
    {
        Start("Standalone");
        Run("wait 0.1");
        Assert.Same(Player.transform, Cam("VCam").Follow);
        // A hit of 1 enables the shake camera and disables the main one, and by 0.3 s later they
        // have switched back.
        Player.OnHit(1);
        Assert.True(Cam("ShakeVCam").gameObject.activeSelf);
        Assert.False(Cam("VCam").gameObject.activeSelf);
        Cam("ShakeVCam").GetComponent<VirtualCamraNoise>().SetNoise();
        Assert.Same(Assets.camShake.RunTimeNoise, Cam("ShakeVCam").GetComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile);
        Run("wait 0.3");
        Assert.True(Cam("VCam").gameObject.activeSelf);
        Assert.False(Cam("ShakeVCam").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(1080, 8.4375f)]
    [InlineData(720, 7.2f)]
    [InlineData(2160, 10.8f)]
    [InlineData(320, 8f)]
    public void CamerasSnapToTheNearestPpu(int height, float size)
    {
        // Screen.height is restored in finally, so later tests keep the old height even when an
        // assert fails.
        var old = Screen.height;
        Screen.height = height;
        try
        {
            Start();
            Run("wait 0.1");
            Assert.Equal(size, Camera.main.orthographicSize, 3);
            Assert.Equal(size, Cam("VCam").m_Lens.OrthographicSize, 3);
        }
        finally { Screen.height = old; }
    }

    [Theory]
    [InlineData(1, 1, 0.5f, 0.5f)]
    [InlineData(0.5f, 0, 0.25f, 0)]
    [InlineData(-1, -0.5f, 0.5f, 0.25f)]
    public void ShakeNoiseScalesWithTheDirection(float x, float y, float ampX, float ampY)
    {
        Start();
        // Each amplitude is half the absolute direction component on its axis, so (-1, -0.5) gives
        // 0.5 and 0.25, and the frequency is 10 either way.
        Assets.camShake.Shake(new Vector3(x, y, 0));
        var n = Assets.camShake.RunTimeNoise.PositionNoise[0];
        Assert.Equal((ampX, ampY), (n.X.Amplitude, n.Y.Amplitude));
        Assert.Equal((10f, 10f), (n.X.Frequency, n.Y.Frequency));
    }

    [Fact]
    public void LevelsPlayTheirMusic()
    {
        NewGame();
        var music = Find("Bgm").GetComponent<AudioSource>();
        Assert.Contains(Assets.levelModel.levels[0].bgm.clips, c => c.clip.name == music.clip.name && c.volume == music.volume);
        Assert.True(music.isPlaying);
        var played = music.played.Count;
        // Moving to chapter 1 plays exactly one more clip, drawn from the second level's bgm list
        // with its volume.
        Assets.levelModel.chapterNum.Value = 1;
        Assert.Equal(played + 1, music.played.Count);
        Assert.Contains(Assets.levelModel.levels[1].bgm.clips, c => c.clip == music.clip && c.volume == music.volume);
    }

    [Fact]
    public void EndAnimatorPlaysItsSoundAndCloses()
    {
        Start("End");
        var end = Find("End");
        var source = end.GetComponent<AudioSource>();
        Assert.Equal(new[] { "end" }, source.played.Select(c => c.name));
        Assert.True(source.loop && source.isPlaying);
        // The end object is still shown at 2.9 s and gone by 3.1 s.
        Run("wait 2.9");
        Assert.True(end.activeSelf);
        Run("wait 0.2");
        Assert.False(end.activeSelf);
    }
}
