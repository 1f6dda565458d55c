/*
 * Creates ParticleManager and fills its fields with effect prefabs made by three helpers. Burst
 * builds two particle systems under a prefab root and can add a fading light or rotation. Flash
 * builds a sprite that fades, and DeadParticle builds a break shape with four falling pieces.
 * Every prefab comes from Build.Prefab, so none is parented to the manager.
 */
using UnityEngine;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>ParticleManager and its one-shot effect prefabs.</summary>
        static void BuildEffects(GameParts g)
        {
            var particles = Build.Obj("ParticleManager").Add<ParticleManager>();
            // Fourteen hit prefabs, HitParticle0 to HitParticle13, differ only in name: each lasts
            // 0.5 s with no light or spin.
            particles.BlockTakeDamageParticles = new Transform[14];
            for (int i = 0; i < 14; i++) particles.BlockTakeDamageParticles[i] = Burst("HitParticle" + i, 0.5f);
            particles.BlockDeadParticle = DeadParticle();
            particles.ADSSwordHitParticle = Flash("ADSSwordHitParticle");
            particles.PetSpawnParticle = Burst("PetSpawnParticle", 1f, light: true);
            particles.PetDespawnParticle = Burst("PetDespawnParticle", 1f);
            particles.BoosterStartTransform = Burst("BoosterStart", 1f, spin: true);
            particles.CriticalStartTransform = Burst("CriticalStart", 1f);
            particles.CriticalParticle = Burst("CriticalParticle", 0.8f, light: true);
            particles.GoblinBomb = Burst("GoblinBomb", 1f, light: true);
            particles.OrgeBomb = Burst("OgreBomb", 1f, light: true);
            particles.CyclopBomb = Burst("CyclopBomb", 1f, light: true);
            particles.NovaParticle = Burst("NovaParticle", 1.2f, light: true, spin: true);
            particles.NinjaParticle = Burst("NinjaParticle", 0.8f, spin: true);
            particles.KingParticle = Burst("KingParticle", 1.2f, light: true);
            // Each of these hero fields gets three prefabs of 0.6 s; the field names are spelled
            // as ParticleManager declares them.
            particles.Magician_Hits = new[] { Burst("MagicianHitBlue", 0.6f, light: true), Burst("MagicianHitGreen", 0.6f, light: true), Burst("MagicianHitRed", 0.6f, light: true) };
            particles.Preist_Hits = new[] { Burst("PreistHit1", 0.6f), Burst("PreistHit2", 0.6f), Burst("PreistHit3", 0.6f) };
            particles.Witcher_Hits = new[] { Burst("WitcherHit1", 0.6f, light: true), Burst("WitcherHit2", 0.6f, light: true), Burst("WitcherHit3", 0.6f, light: true) };
        }

        /// <summary>Particle systems that go back to the pool after the first one's lifetime. A light, where there is
        /// one, dims and is then destroyed; a spin turns the effect.</summary>
        static Transform Burst(string name, float lifetime, bool light = false, bool spin = false)
        {
            GameObject root = Build.Prefab(name);
            Build.Particles("Particles", root.transform, lifetime);
            // Sparks last half as long as the main particles: a 1 s burst has 0.5 s sparks.
            Build.Particles("Sparks", root.transform, lifetime / 2);
            root.Add<ParticleAutoDespawn>();
            if (light)
            {
                GameObject glow = Build.Obj("Light", root.transform);
                // Every light in these effects starts at intensity 2.
                glow.Add<Light>().intensity = 2f;
                // The fade component is chosen by name: MagicianHitBlue contains "Hit" and gets
                // the PixelArsenal fade, while NovaParticle gets the PolygonArsenal one. In both
                // cases the fade life is half the lifetime, so 0.6 s gives 0.3.
                if (name.Contains("Hit")) glow.Add<PixelArsenal.PixelArsenalLightFade>().life = lifetime / 2;
                else glow.Add<PolygonArsenal.PolygonLightFade>().life = lifetime / 2;
            }
            if (spin)
            {
                // The root turns with a z vector of 180, while a child "Ring" turns in world space
                // the other way with -90.
                var pixel = root.Add<PixelArsenal.PixelArsenalRotation>();
                pixel.rotateVector = new Vector3(0, 0, 180);
                var polygon = Build.Obj("Ring", root.transform).Add<PolygonArsenal.PolygonRotation>();
                polygon.rotateVector = new Vector3(0, 0, -90);
                polygon.rotateSpace = PolygonArsenal.PolygonRotation.spaceEnum.World;
            }
            return root.transform;
        }

        /// <summary>A sprite flash that fades and goes back to the pool.</summary>
        static Transform Flash(string name)
        {
            GameObject root = Build.Prefab(name);
            // The visible sprite is a child named "Body" drawing "flash".
            Build.SpriteObj("Body", root.transform, 0, 0, "flash");
            root.Add<GetCoinParticle>();
            return root.transform;
        }

        /// <summary>A broken block: a growing, fading shape, and pieces that fall and fade once they touch the ground.</summary>
        static Transform DeadParticle()
        {
            GameObject root = Build.Prefab("BlockDeadParticle");
            Build.SpriteObj("Body", root.transform, 0, 0, "break");
            root.Add<BlockBreakParticle>();
            GameObject pieces = Build.Obj("Pieces", root.transform);
            for (int i = 0; i < 4; i++)
            {
                // The four pieces sit at the corners ±0.25 around the centre: i = 0 is (-0.25,
                // 0.25), 1 is (-0.25, -0.25), 2 is (0.25, 0.25) and 3 is (0.25, -0.25).
                SpriteRenderer piece = Build.SpriteObj("Piece" + i, pieces.transform, i < 2 ? -0.25f : 0.25f, i % 2 == 0 ? 0.25f : -0.25f, "piece");
                // A dynamic body with gravity 1 makes the piece fall; the solid 0.4 box lets it
                // hit the ground rather than pass through it.
                Build.Body(piece.gameObject);
                Build.Box(piece.gameObject, 0.4f, 0.4f);
                piece.Add<BreakPiece>();
            }
            // BreakParticle sits on the parent of all four pieces, not on each piece.
            pieces.Add<BreakParticle>();
            return root.transform;
        }
    }
}
