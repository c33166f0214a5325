using System.Linq;
using UnityEngine;
using Xunit;

public class ToyTests
{
    [Fact]
    public void SqueezingTheBallGrowsTheBubblesAwayFromTheFinger()
    {
        using var game = new Game();
        game.Tap("ShopBtn");
        game.Tap("AntistressTab");
        Transform ball = GameObject.Find("Toys/Ball").transform;
        float size = ball.localScale.x;
        game.Down();
        game.Wait(1.5f);
        Bubble near = Game.Get<Bubble>("Ball/Bubble0"), far = Game.Get<Bubble>("Ball/Bubble2");
        Assert.Equal(0, near.transform.GetChild(0).localScale.x, 2);
        Assert.True(far.transform.GetChild(0).localScale.x >= 0.9f);
        Assert.True(Game.Distance(Ball.BubbleTargetColor, far.BubbleMesh.material.color) < 0.1f);
        Assert.Equal(size * 0.95f, ball.localScale.x, 3);
        AudioSource sounds = Game.Get<AudioSource>("SoundManager/Sounds");
        Assert.True(sounds.isPlaying && sounds.clip.name == "Slime");
        game.Wait(0.1f);
        Assert.Null(GameObject.Find("Canvas/Tutor"));
        game.Run("up");
        game.Wait(2);
        Assert.Equal(0, far.transform.GetChild(0).localScale.x, 2);
        Assert.Equal(size, ball.localScale.x, 3);
    }
}
