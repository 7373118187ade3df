/*
 * Tests the Timeline, which counts down entity turns, skill cooldowns and active effects, hands
 * out what is ready one item at a time, and frees or clears expired items. Each test adds inputs
 * made by the helpers at the bottom, then advances time by calling Tick repeatedly.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Xunit;

namespace Melvania.Tests.Rules
{
    /// <summary>TimelineMax 10, TimelineTick 0.01: an entity of Speed 10 is ready after 100 ticks.</summary>
    public class TimelineTests
    {
        /// <summary>
        /// xUnit builds a new test instance for each Fact, so every test starts with an empty
        /// timeline.
        /// </summary>
        private readonly Timeline _timeline = new Timeline();

        [Fact]
        public void LivingEntitiesMoveTowardTheirTurnBySpeed()
        {
            var slow = Entity(5);
            var fast = Entity(10);
            // Health 0 marks the entity dead; it is expected not to advance at all.
            var dead = Entity(10, 0);
            new[] { slow, fast, dead }.ToList().ForEach(_timeline.AddEntity);

            Tick(50);

            // Speed 5 over 50 ticks gives 10 - 5 × 0.01 × 50 = 7.5; speed 10 gives 5.
            Assert.Equal(7.5f, Remaining(slow), 3);
            Assert.Equal(5f, Remaining(fast), 3);
            Assert.Equal(GameConfig.TimelineMax, Remaining(dead));
            Assert.Null(_timeline.GetReady());
        }

        [Fact]
        public void ReadyEntitiesTakeTheirTurnOneAtATimeInTheOrderAddedAndStartAgain()
        {
            var first = Entity(10);
            var second = Entity(10);
            var slow = Entity(5);
            new[] { first, second, slow }.ToList().ForEach(_timeline.AddEntity);
            // 101 ticks let both speed-10 entities reach zero at tick 100, while slow still has 10
            // - 5.05 = 4.95 left.
            Tick(101);

            Assert.Same(first, _timeline.GetReady());
            // Taking a turn resets that entity's countdown to TimelineMax.
            Assert.Equal(GameConfig.TimelineMax, Remaining(first));
            Assert.Same(second, _timeline.GetReady());
            Assert.Null(_timeline.GetReady());
        }

        [Fact]
        public void ASkillCooldownIsFreedWhenItRunsOut()
        {
            var skill = Skill(1);
            // A zero-cooldown skill is expected not to go on cooldown at all.
            var free = Skill(0);
            _timeline.AddSkill(skill);
            _timeline.AddSkill(free);
            Assert.True(skill.IsOnCd);
            Assert.False(free.IsOnCd);

            // A cooldown of 1 drains 0.01 per tick, so it lasts 100 ticks: still running at 99 and
            // freed by 101.
            Tick(99);
            Assert.True(skill.IsOnCd);
            Tick(2);
            Assert.False(skill.IsOnCd);
            Assert.Empty(_timeline.SkillCds);
        }

        [Fact]
        public void AnEffectTriggersEachTimeItsCooldownRunsOutUntilItsTriggersAreUsed()
        {
            var cleared = 0;
            var effect = new ActiveEffect { Target = Entity(1), Name = "Poison", MaxCd = 1, MaxTriggerCount = 2, OnCleared = x => cleared++ };
            var onDead = new ActiveEffect { Target = Entity(1, 0), Name = "Poison", MaxCd = 1, MaxTriggerCount = 1 };
            _timeline.AddActiveEffect(effect);
            _timeline.AddActiveEffect(onDead);

            Tick(101);
            Assert.Same(effect, _timeline.GetReadyActiveEffect());
            // The effect on the dead target never becomes ready, so the queue is empty after one
            // pickup.
            Assert.Null(_timeline.GetReadyActiveEffect());
            Tick(101);
            Assert.Same(effect, _timeline.GetReadyActiveEffect());

            // The second trigger uses up MaxTriggerCount 2, which removes the effect without
            // calling OnCleared.
            Assert.Equal(new[] { onDead }, _timeline.ActiveEffects);
            Assert.Equal(0, cleared);
        }

        [Fact]
        public void ARenewedEffectReplacesAndClearsTheOldOneOnThatTarget()
        {
            var cleared = new List<ActiveEffect>();
            var target = Entity(1);
            ActiveEffect Curse(EntityBase on) => new ActiveEffect { Target = on, Name = "Curse", MaxCd = 1, MaxTriggerCount = 1, OnCleared = cleared.Add };
            var old = Curse(target);
            var other = Curse(Entity(1));
            var renewed = Curse(target);
            _timeline.AddActiveEffect(old);
            _timeline.AddActiveEffect(other);

            // Same name and same target: the old curse is dropped and cleared, while the one on
            // another target stays.
            _timeline.AddActiveEffect(renewed);
            Assert.Equal(new[] { other, renewed }, _timeline.ActiveEffects);
            Assert.Equal(new[] { old }, cleared);

            // Removing an effect explicitly calls its OnCleared.
            _timeline.RemoveActiveEffect(renewed);
            Assert.Equal(new[] { old, renewed }, cleared);
        }

        private static Mob Entity(float speed, int health = 1) => Make.Mob(("Speed", speed), ("Health", health));

        private static Skill Skill(float cooldown) => new Skill { Attributes = new List<Attr> { new Attr { Name = "Cooldown", BaseValue = cooldown } } };

        private void Tick(int count)
        {
            for (var i = 0; i < count; i++) _timeline.Tick();
        }

        /// <summary>
        /// Single throws unless the entity has exactly one countdown entry.
        /// </summary>
        private float Remaining(EntityBase entity) => _timeline.EntityCds.Single(x => x.Entity == entity).Remaining;
    }
}
