using Assets.ZalvaFen.Character;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.Managers;

namespace Game.Tests
{
    /// <summary>Season 2 explorable levels: the player, action zones, doors, dialogs, camera, looks.</summary>
    public class WorldSeason2Tests : GameTest
    {
        // The level's fixed parts: camera, event system, and the level controller with one entry zone at x.
        static Season2LevelController Level(float entryX, bool entryFacesLeft = true)
        {
            Make<Camera>("Main Camera").tag = "MainCamera";
            Make<EventSystem>();
            var zone = Make<Season2ActionManager>("Entry");
            zone.loadPoint = new GameObject("LoadPoint").transform;
            zone.loadPoint.position = new Vector3(entryX, 0, 0);
            zone.isLeftDirection = entryFacesLeft;
            var level = Make<Season2LevelController>("Level");
            level.sceneLeftSide = -10;
            level.sceneRightSide = 10;
            Set(level, "characterSize", 1f);
            Set(level, "actionZone", new[] {zone});
            Set(level, "gameStatus", GameStatus.InGame);
            return level;
        }

        // The player as the scene holds it: input, movement, Spine animation, footsteps, dust (a grandchild).
        static Season2Player Player(out SkeletonAnimation skeleton, out AudioSource steps, out ParticleSystem dust)
        {
            var go = Make("Player", typeof(Season2Targeting), typeof(Season2Player));
            skeleton = Make<SkeletonAnimation>("Skeleton");
            var animation = go.AddComponent<Season2CharacterAnimation>();
            Set(animation, "characterAnimation", skeleton);
            Set(animation, "animations", new Season2CharacterAnimation.S2MissionOnAnimation[0]);
            steps = go.AddComponent<AudioSource>();
            var sound = go.AddComponent<Season2CharacterSound>();
            Set(sound, "audioSource", steps);
            Set(sound, "audioDatas", new[] {Audio("walk"), Audio("run")});
            var holder = new GameObject("Particles");
            holder.transform.SetParent(go.transform);
            var particle = Make("Dust", typeof(ParticleSystem), typeof(Season2CharacterParticle));
            particle.transform.SetParent(holder.transform);
            dust = particle.GetComponent<ParticleSystem>();
            particle.GetComponent<Season2CharacterParticle>().particle = dust;
            return go.GetComponent<Season2Player>();
        }

        static AudioData Audio(string name)
        {
            var data = ScriptableObject.CreateInstance<AudioData>();
            data.name = name;
            data.audioClip = new AudioClip {name = name};
            return data;
        }

        static void Tap(float x, bool release = true)
        {
            EngineHost.MousePosition = new Vector3(x, 0, 0);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            if (release) EngineHost.SetMouseButton(0, false);
        }

        [Fact]
        public void TapWalksThePlayerThereWithWalkAnimationStepsAndDustThenIdles()
        {
            Level(1);
            var player = Player(out var skeleton, out var steps, out var dust);
            EngineHost.Frame();
            Assert.Equal(1, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.Equal("idle", skeleton.AnimationName);

            Tap(5);
            EngineHost.Run(0.5f);
            Assert.True(player.SingleTouch);
            Assert.InRange(player.transform.position.x, 1.5f, 4.9f);
            Assert.Equal(-1, player.transform.localScale.x);
            Assert.Equal("walk", skeleton.AnimationName);
            Assert.Equal("walk", steps.clip.name);
            Assert.True(steps.isPlaying);
            Assert.True(dust.isPlaying);
            Assert.Equal(2f, dust.emission.rateOverTime.constant);

            EngineHost.Run(3);
            Assert.Equal(5, player.transform.position.x);
            Assert.True(player.InIdle);
            Assert.Equal("idle", skeleton.AnimationName);
            Assert.False(dust.isPlaying);
        }
    }
}
