using System.Collections.Generic;
using System.Linq;
using CryptoKing;
using CybeVo;
using Example;
using Spine.Unity;
using StandIns;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TapFeedbackTests : HostTest
    {
        private static Transform Effect(string name)
        {
            GameObject prefab = Host.Prefab(name, typeof(EffectsController));
            Host.Set(prefab.GetComponent<EffectsController>(), "autoPlay", true);
            // particles lists the prefab's own ParticleSystem, so playing the effect plays that
            // system.
            return Host.Set(prefab.GetComponent<EffectsController>(), "particles", new[] { prefab.GetComponent<ParticleSystem>() }).transform;
        }

        /// <summary>
        /// fields holds alternating field names and values, passed on to Host.Set after myPool is
        /// wired.
        /// </summary>
        private static EffectsSpawner Spawner(GameObject root, params object[] fields)
        {
            GameObject go = Host.Create("Effects", root, typeof(EffectsSpawner));
            return Host.Set(Host.Set(go.GetComponent<EffectsSpawner>(), "myPool", go.GetComponent<Pool>()), fields);
        }

        private static HandsController Typing(GameObject go)
        {
            HandsController h = Host.Set(go.GetComponent<HandsController>(), "skeletonGraphic", go.GetComponent<SkeletonGraphic>());
            h.idleAnimationName = "idle";
            h.typingAnimationName = "type";
            h.idleToTypingTransitionName = "in";
            h.typingToIdleTransitionName = "out";
            return Host.Set(h, "inputExpiry", 0.4f);
        }

        [Fact]
        public void TapsSwapTheHandsStartTypingAndShowAPooledTouchEffect()
        {
            MiningScene scene = new MiningScene();
            GameObject cam = Host.Create("Camera", scene.Root, typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(100, 0, -10);
            Host.SetScreenToWorldScale(cam.GetComponent<Camera>(), 0.5f);
            // The expected z follows from the camera at z -10 plus the screen offset of 5, giving
            // -5; x and y come from the tap through the half-scale mapping offset by the camera's
            // x of 100.
            var spawner = Spawner(scene.Root, "touchEffectPrefab", Effect("Touch"), "touchEffectDuration", 0.5f, "screenOffset", new Vector3(0, 0, 5));
            HandsAnimator hands = Host.Create("Hands", scene.Root, typeof(HandsAnimator)).GetComponent<HandsAnimator>();
            Transform left = Host.Create("Left", hands.gameObject).transform, right = Host.Create("Right", hands.gameObject).transform;
            left.localPosition = new Vector3(-1, 0, 0);
            right.localPosition = new Vector3(1, 4, 0);
            Host.Set(hands, "leftHandTransform", left);
            Host.Set(hands, "rightHandTransform", right);
            HandsController typing = Typing(Host.Create("Typing", scene.Root, typeof(HandsController)));
            var onInput = Host.Get<UnityEventWithVector3Params>(scene.Root.GetComponentsInChildren<InputDetectionProcessor>(true)[0], "onInputDetected");
            onInput.AddListener(p => hands.AnimateHands());
            onInput.AddListener(p => typing.Animate());
            onInput.AddListener(spawner.SpawnTouchEffect);
            scene.Load().Tap();

            // After one tap the hands swap their y values: left takes right's 4 and right takes
            // left's 0.
            Assert.Equal((new Vector3(-1, 4, 0), new Vector3(1, 0, 0)), (left.localPosition, right.localPosition));
            // The first animation played is the idle-to-typing transition.
            Assert.Equal("in", typing.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).AnimationName);
            EffectsController effect = Object.FindObjectOfType<EffectsController>();
            // State reports active flag, parent and whether the particles are playing.
            object State() => (effect.gameObject.activeSelf, effect.transform.parent, effect.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new Vector3(180, 120, -5), effect.transform.position);
            // A live effect is active, unparented and playing; after touchEffectDuration of 0.5 s
            // it is inactive, parked under the spawner and stopped.
            Assert.Equal((true, (Transform)null, true), State());
            Host.RunFor(0.5f);
            Assert.Equal((false, spawner.transform, false), State());

            scene.Tap();
            // The second tap swaps the hands back, and the same effect object comes out of the
            // pool live again.
            Assert.Equal(4f, right.localPosition.y);
            Assert.Equal((true, (Transform)null, true), State());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HandsKeepTypingWhileTapsComeWithinExpiryThenGoIdle()
        {
            // Every Spine animation lasts 0.25 s, which is five frames of 0.05 s.
            Host.SetSpineDefaultDuration(0.25f);
            GameObject go = Host.Create("Hands", typeof(HandsController));
            var hands = Typing(go);
            Host.Activate(go);
            var played = new List<string>();
            Spine.TrackEntry last = null;
            // Steps frames of 0.05 s, tapping on every tapEvery-th frame counting from 0, and
            // records each new track entry's animation name.
            void Run(int frames, int tapEvery)
            {
                for (int f = 0; f < frames; f++)
                {
                    if (f % tapEvery == 0)
                        hands.Animate();
                    Host.Frame(0.05f);
                    var entry = go.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0);
                    if (entry != last)
                        played.Add((last = entry).AnimationName);
                }
            }
            // A single tap at frame 0 and then 39 quiet frames run the whole cycle and end on a
            // looping idle.
            Run(40, 40);
            Assert.Equal(new[] { "in", "type", "out", "idle" }, played);
            Assert.True(last.Loop);
            played.Clear();
            // Taps every 0.3 s up to 1.2 s; typing cycles (0.25 s) go on until that tap expires at 1.6 s.
            Run(25, 6);
            Run(40, 40);
            // The transition runs until 0.25 s, then typing cycles start at 0.25, 0.5, 0.75, 1.0,
            // 1.25 and 1.5 s, which gives six before the tap expiry at 1.6 s.
            Assert.Equal(new[] { "in", "type", "type", "type", "type", "type", "type", "out", "idle" }, played);
        }

        [Fact]
        public void OtherEffectsSpawnAtTheirPlacesAndGoBackAfterTheirDurations()
        {
            GameObject root = Host.Create("Root");
            EffectsSpawner s = Spawner(root, "upgradeEffectPrefab", Effect("Upgrade"), "upgradeEffectDuration", 1f,
                "fillEffectPrefab", Effect("Fill"), "fillEffectDuration", 2f, "coinPopEffectPrefab", Effect("Coin"), "coinPopEffectDuration", 3f);
            Host.Activate(root);
            s.SetFillEffectSpawnPosition(new Vector3(1, 0, 0));
            s.SetCoinPopEffectSpawnPosition(new Vector3(2, 0, 0));
            s.SpawnUpgradeEffect(new Vector3(3, 0, 0));
            s.SpawnFillEffect();
            s.SpawnCoinPopEffect();
            EffectsController[] live = Object.FindObjectsOfType<EffectsController>();
            // Found in spawn order: the upgrade at its given x of 3, then fill and coin at their
            // preset x of 1 and 2.
            Assert.Equal(new[] { 3f, 1f, 2f }, live.Select(e => e.transform.position.x));
            // The 0.5 s offset puts each check midway between durations: at 1.5 s the 1 s upgrade
            // is gone, at 2.5 s the fill, and at 3.5 s the coin; the strings give upgrade, fill
            // and coin flags in that order.
            Host.RunFor(0.5f);
            foreach (string active in new[] { "011", "001", "000" })
            {
                Host.RunFor(1f);
                Assert.Equal(active, string.Concat(live.Select(e => e.gameObject.activeSelf ? 1 : 0)));
            }
        }

        [Fact]
        public void PoolGivesDistinctLiveObjectsReusesDespawnedOnesAndDestroysPastTheLimit()
        {
            Transform prefab = Effect("Fill");
            GameObject go = Host.Create("Pool", typeof(Pool));
            // With poolLimit 1, only one despawned object is kept for reuse.
            Pool pool = Host.Set(go.GetComponent<Pool>(), "poolDetails", new[] { new PoolDetail { prefab = prefab, poolLimit = 1 } });
            Host.Activate(go);
            Transform a = pool.Spawn(prefab), b = pool.Spawn(prefab);
            Assert.NotSame(a, b);
            pool.Despawn(prefab, a);
            pool.Despawn(prefab, b);
            Host.Frame();
            // Despawned beyond the limit, b counts as null after the frame through Unity's
            // overloaded equality.
            Assert.True(b == null);
            // The kept object a is handed out again, active and unparented.
            Assert.Same(a, pool.Spawn(prefab));
            Assert.Equal((true, null), (a.gameObject.activeSelf, a.parent));
        }
    }
}
