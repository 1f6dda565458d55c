/*
 * Checks short-lived effects: the ore pop-up and gold text of a broken block, and the hit and
 * pet-spawn effects and their light, which expire. Live keeps only components whose object is
 * active, so an effect returned to a pool or destroyed drops out of it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The pop-ups and effects of a broken block, and the effects that go back to the pool or fade out.</summary>
public class EffectTests
{
    static T[] Live<T>() where T : Component => Engine.LiveComponents<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void ABrokenBlockShowsItsOreAndItsGold()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        Enemy block = StageManager.Inst.CurrentSpawnedBlockHead.BlockList[0];
        Vector2 at = block.GetMyPosition();
        block.TakeDamage(1000);
        MatText ore = Assert.Single(Live<MatText>());
        // The ore pop-up appears within 0.2 of the block's x position and shows the stone sprite.
        Assert.InRange(ore.transform.position.x, at.x - 0.2f, at.x + 0.2f);
        Assert.Equal("mat_STONE", ore.GetComponentInChildren<SpriteRenderer>().sprite.name);

        game.Do("wait 0.7");
        // After 0.7 seconds the ore pop-up is gone and a pooled text shows the 100 gold.
        Assert.Empty(Live<MatText>());
        Assert.Contains("PooledText0: +100", game.Screen());
    }

    [Fact]
    public void EffectsGoBackToThePoolAndLightsFadeOut()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        ParticleManager.Inst.SpawnHitParticle(new Vector2(5, 6));
        ParticleManager.Inst.OnSpawnPet(new Vector2(5, 6));
        // The pet-spawn effect brings one light, and the two calls give two particle effects.
        Light light = Assert.Single(Live<Light>());
        Assert.Equal(2, Live<ParticleAutoDespawn>().Length);

        game.Do("wait 0.6");
        // The light has been destroyed within 0.6 seconds while one particle effect is still
        // active; the other is gone within another 0.5.
        Assert.True(light == null);
        Assert.Single(Live<ParticleAutoDespawn>());
        game.Do("wait 0.5");
        Assert.Empty(Live<ParticleAutoDespawn>());
    }
}
