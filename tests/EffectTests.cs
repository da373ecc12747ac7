/*
 * Exercises the lightning effect behind colour destroy, its pooled particles and sounds, and the
 * CurveLerp flight and pool, advancing time with Engine.Frame and Level.Frames.
 * ReferanceHandler.Get hands out a pooled object only while it is inactive, so the tests activate
 * or deactivate objects to steer what the next Get returns. AimedLightning sets up hit data so
 * that the target's pending hit belongs to the source's object, the case in which the beam runs to
 * its end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace BlockBlastTwo.Tests
{
    public class EffectTests
    {
        /// <summary>
        /// A pooled copy, left inactive so that the next Get hands out this one.
        /// </summary>
        static GameObject NextFromPool(GameObject prefab)
        {
            GameObject copy = ReferanceHandler.Get(prefab);
            copy.SetActive(false);
            return copy;
        }

        static ColorDestroyEffect AimedLightning(Tile source, Tile target)
        {
            PlayObjectBaseLogic hitter = source.GetMainObject();
            // The hitter's hit names the source tile and the target's pending hit names the
            // hitter; the next test shows that changing the source side, or emptying the target,
            // ends the effect at once.
            hitter.hitData = new HitData() { tile = source, parent = hitter };
            target.pendingHitData = new HitData() { tile = target, parent = hitter };
            GameObject lightning = ReferanceHandler.Get(ReferanceHandler.instance.Lightning);
            // Activated so the pool does not hand this lightning out again.
            lightning.SetActive(true);
            return lightning.GetComponent<ColorDestroyEffect>();
        }

        [Fact]
        public void LevelStartCachesTwentyLightnings()
        {
            Level.Start(5);

            List<GameObject> cached = new List<GameObject>();
            // Each of the 20 must be a different inactive lightning with 57 parts; activating it
            // keeps the next Get from returning it.
            for (int i = 0; i < 20; i++)
            {
                GameObject lightning = ReferanceHandler.Get(ReferanceHandler.instance.Lightning);
                Assert.False(lightning.activeSelf);
                Assert.DoesNotContain(lightning, cached);
                Assert.Equal(57, lightning.transform.childCount);
                lightning.SetActive(true);
                cached.Add(lightning);
            }
            // A 21st request finds no cached lightning free and gets one without the 57 parts.
            Assert.Equal(0, ReferanceHandler.Get(ReferanceHandler.instance.Lightning).transform.childCount);
        }

        [Fact]
        public void BeamRunsFromSourceToTargetAndHits()
        {
            Level.Start(5);
            Tile target = Board.GetTile(6, 4);
            // Taken now and left inactive so that the effect's own requests receive these two
            // particles.
            GameObject idle = NextFromPool(ReferanceHandler.instance.LightningItemHitIdleParticle);
            GameObject hit = NextFromPool(ReferanceHandler.instance.LightningItemHitParticle);
            ColorDestroyEffect effect = AimedLightning(Board.GetTile(2, 4), target);

            // With the fifth and sixth arguments 0 the beam sound is already playing right after
            // the call.
            effect.RunEffect(Board.GetTile(2, 4), target, 1f, 2f, 0f, 0f, false);
            AudioSource beam = Audio.instance.GetComponent<AudioSource>();
            Assert.Equal("BlockBlast2-Beam", beam.clip.name);
            Assert.True(beam.isPlaying);

            bool partsShown = false;
            bool idleShown = false;
            // Up to 100 frames until the effect deactivates itself, recording whether any of its
            // parts or the idle particle was ever shown.
            for (int i = 0; i < 100 && effect.gameObject.activeSelf; i++)
            {
                Engine.Frame(Level.Step);
                for (int j = 0; j < effect.transform.childCount; j++)
                {
                    partsShown |= effect.transform.GetChild(j).gameObject.activeSelf;
                }
                idleShown |= idle.activeSelf;
            }

            Assert.False(effect.gameObject.activeSelf);
            Assert.True(partsShown);
            Assert.True(idleShown);
            // At the end the idle particle is hidden again, the hit particle stays shown, both at
            // the target, the beam stops and the colour-destroy sound plays on another source.
            Assert.False(idle.activeSelf);
            Assert.Equal(target.transform.position, idle.transform.position);
            Assert.True(hit.activeSelf);
            Assert.Equal(target.transform.position, hit.transform.position);
            Assert.False(beam.isPlaying);
            Assert.Contains(Audio.instance.GetComponents<AudioSource>(), source => source.isPlaying && source.clip.name == "BlockBlast2-2ColorDestroy");
            // playSound reuses the source holding the named clip and returns null for an unknown
            // name.
            Assert.Same(beam, Audio.instance.playSound("BlockBlast2-Beam", 1f));
            Assert.Null(Audio.instance.playSound("NoSuchClip", 1f));
        }

        [Fact]
        public void BeamWaitsForItsDelayAndStopsWhenTheTargetIsNotItsOwn()
        {
            Level.Start(5);
            Tile source = Board.GetTile(2, 4);
            Tile target = Board.GetTile(6, 4);

            ColorDestroyEffect delayed = AimedLightning(source, target);
            delayed.RunEffect(source, target, 1f, 2f, 0.1f, 0.1f, false);
            // With 0.1 for both values nothing sounds after 0.06 seconds and Audio has no
            // AudioSource yet; by 0.16 the beam plays, and a second later the effect is done.
            Level.Frames(0.06f);
            Assert.Null(Audio.instance.GetComponent<AudioSource>());
            Level.Frames(0.1f);
            Assert.True(Audio.instance.GetComponent<AudioSource>().isPlaying);
            Level.Frames(1f);
            Assert.False(delayed.gameObject.activeSelf);

            ColorDestroyEffect otherSource = AimedLightning(source, target);
            // The hitter's hit now names another tile, so the effect deactivates during RunEffect.
            source.GetMainObject().hitData.tile = Board.GetTile(3, 3);
            otherSource.RunEffect(source, target, 1f, 2f, 0f, 0f, false);
            Assert.False(otherSource.gameObject.activeSelf);

            ColorDestroyEffect emptyTarget = AimedLightning(source, target);
            // A target with no objects also ends the effect at once.
            target.ObjectsInTile.Clear();
            emptyTarget.RunEffect(source, target, 1f, 2f, 0f, 0f, false);
            Assert.False(emptyTarget.gameObject.activeSelf);
        }

        [Fact]
        public void CurveFlightArcsToTheTargetInOneSecond()
        {
            CurveLerp kept = new GameObject("Kept").AddComponent<CurveLerp>();
            CurveLerp destroyed = new GameObject("Destroyed").AddComponent<CurveLerp>();
            int finished = 0;

            // Both fly from the origin to (2,0); the second argument true destroys the object at
            // the end, false deactivates it, and each calls the callback.
            kept.Show(new Vector3(2f, 0f, 0f), false, () => finished++);
            destroyed.Show(new Vector3(2f, 0f, 0f), true, () => finished++);
            Level.Frames(0.5f);
            // Halfway, y is below -2 though start and end lie at y = 0, so the path arcs downward.
            Assert.True(kept.transform.position.y < -2f);
            Assert.Equal(0, finished);
            // By 1.1 seconds both flights are over, the kept one exactly at (2,0).
            Level.Frames(0.6f);

            Assert.Equal(2, finished);
            Assert.False(kept.gameObject.activeSelf);
            Assert.Equal(2f, kept.transform.position.x, 4);
            Assert.Equal(0f, kept.transform.position.y, 4);
            // A destroyed object compares equal to null.
            Assert.True(destroyed.gameObject == null);
        }

        [Fact]
        public void CurvePoolHandsOutInactiveObjectsByValue()
        {
            GameObject pooled = new GameObject("Pooled");
            pooled.SetActive(false);
            CurveLerp.Add(new MainAndSub() { Main = PlayObjectBaseLogic.PlayObjectType.TOY, Sub = PlayObjectBaseLogic.PlayObjectColor.F }, pooled);

            // Get matches an equal MainAndSub value, not the same instance.
            Assert.Same(pooled, CurveLerp.Get(new MainAndSub() { Main = PlayObjectBaseLogic.PlayObjectType.TOY, Sub = PlayObjectBaseLogic.PlayObjectColor.F }));
            pooled.SetActive(true);
            // An active pooled object is not handed out, nor a destroyed one.
            Assert.Null(CurveLerp.Get(new MainAndSub() { Main = PlayObjectBaseLogic.PlayObjectType.TOY, Sub = PlayObjectBaseLogic.PlayObjectColor.F }));
            pooled.SetActive(false);
            Object.Destroy(pooled);
            Assert.Null(CurveLerp.Get(new MainAndSub() { Main = PlayObjectBaseLogic.PlayObjectType.TOY, Sub = PlayObjectBaseLogic.PlayObjectColor.F }));
        }
    }
}
