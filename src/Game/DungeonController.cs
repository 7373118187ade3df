/*
 * Runs a dungeon run as a Unity coroutine. It goes through the rooms in order; for each room it
 * builds the heroes and mobs, ticks a shared Timeline until one side is beaten, then collects
 * loot. Every combat step is passed to the dungeon panel's Animate, and the run waits while
 * Animating stays true. Initialize must run before StartSimulate. Stop and Cancel halt the stored
 * coroutine and strip dungeon-only attribute mods. SetTravelResult turns a progress fraction into
 * rewards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Ui;
using UnityEngine;

namespace Melvania.RpgSimGame.Game
{
    public class DungeonController : SingletonMonoBehaviour
    {
        [HideInInspector]
        public DungeonDefinition CurrentDungeon;

        [HideInInspector]
        public bool Animating;

        [HideInInspector]
        public RoomInfo RoomInfo;

        [HideInInspector]
        public Timeline Timeline;

        [HideInInspector]
        public TravelResult TravelResult;

        private DatabaseController _databaseController;
        private GameController _gameController;
        private UiController _uiController;

        /// <summary>
        /// Holds the running coroutine instance so StopSimulate and CancelSimulate can stop that
        /// same one.
        /// </summary>
        private IEnumerator _simulation;

        public void Initialize(DungeonDefinition dungeon, int travelSeed)
        {
            CurrentDungeon = dungeon;
            Animating = false;
            _databaseController = Get<DatabaseController>();
            _gameController = Get<GameController>();
            _uiController = Get<UiController>();
            // Reseeds UnityEngine.Random's global state, which the companion drop roll in
            // SetTravelResult draws from.
            Random.InitState(travelSeed);
        }

        public void StartSimulate()
        {
            // The cast throws if the panel stored under "DungeonPanel" is not a DungeonPanelUi.
            _simulation = Simulate(CurrentDungeon, (DungeonPanelUi) _uiController.Panels["DungeonPanel"]);
            StartCoroutine(_simulation);
        }

        /// <summary>
        /// Credits partial progress from the room being fought, e.g. stopping in room index 2 of 5
        /// gives 0.4.
        /// </summary>
        public void StopSimulate()
        {
            StopCoroutine(_simulation);
            CleanTimeline();
            SetTravelResult(RoomInfo.Index / (float) CurrentDungeon.DungeonRooms.Count);
        }

        /// <summary>
        /// Unlike StopSimulate, this sets no progress or rewards on TravelResult.
        /// </summary>
        public void CancelSimulate()
        {
            StopCoroutine(_simulation);
            CleanTimeline();
        }

        public IEnumerator Simulate(DungeonDefinition dungeon, DungeonPanelUi ui)
        {
            // A fresh result each run, because loot and SetTravelResult only append to these
            // lists.
            TravelResult = new TravelResult
            {
                GainedItems = new List<Item>(),
                GainedCompanions = new List<Companion>()
            };

            if (ui.CombatFeedUi != null)
            {
                ui.CombatFeedUi.ResetText();
            }

            var roomCount = dungeon.DungeonRooms.Count;
            var i = 0;

            // One Timeline spans the whole run; PrepareForNextRoom is called before each room's
            // entities are added.
            Timeline = new Timeline();

            foreach (var dungeonRoom in dungeon.DungeonRooms)
            {
                RoomInfo = new RoomInfo();
                RoomInfo.Index = i;

                // The party is rebuilt per room: the hero, then companions in DungeonCompanions
                // order, looked up by id; First throws if an id is not among the player's
                // companions.
                RoomInfo.Heros = new List<EntityBase>{_gameController.Player.Hero};
                _gameController.Player.DungeonCompanions.ForEach(x => RoomInfo.Heros.Add(_gameController.Player.Companions.First(y => y.Id == x)));

                // Each mob id resolves to the database entry's Clone(), and AdjustToLevel is
                // applied to that returned object.
                RoomInfo.Mobs = dungeonRoom.Mobs.Select(x => _databaseController.MobDatabase.Mobs.First(y => y.Id == x).Clone()).ToList();
                RoomInfo.Mobs.ForEach(x => x.AdjustToLevel(dungeon.Level));
                Timeline.PrepareForNextRoom();

                // Heroes are added to the Timeline and given skill lists only in the first room;
                // later rooms add just the new mobs.
                var newEntities = i == 0 ? RoomInfo.Heros.Union(RoomInfo.Mobs).ToList() : RoomInfo.Mobs;
                newEntities.ForEach(x =>
                {
                    Timeline.AddEntity(x);
                    x.SkillList = new List<Skill>();
                    x.Skills.ForEach(y => x.SkillList.Add(_databaseController.SkillDatabase.Skills.First(z => z.Id == y).Clone()));
                });
                RoomInfo.InitStartingValues(i != 0);

                yield return StartCoroutine(AnimateAndHalt("EnterRoom", ui, new List<object>
                {
                    RoomInfo
                }));

                while (true)
                {
                    Timeline.Tick();

                    var readyEntity = Timeline.GetReady();
                    while (readyEntity != null)
                    {
                        // Picks the usable skill with the highest OnThink score; if none is
                        // usable, skill and targets stay null and the turn is still animated.
                        var skill = readyEntity.SkillList.Where(x => readyEntity.CanUse(x)).OrderByDescending(x => x.OnThink(x, readyEntity, RoomInfo)).FirstOrDefault();

                        List<EntityBase> targets = null;
                        var triggeredFx = new List<ActiveEffect>();

                        if (skill != null)
                        {
                            targets = skill.OnTarget(skill, readyEntity, RoomInfo);

                            // Caster effects whose OnTargetCasting returns true are collected
                            // before any target is hit; their end callbacks run only after all
                            // targets and the power cost.
                            var triggeredCastingFx = Timeline.ActiveEffects.Where(x => x.Target == readyEntity).Where(x => x.OnTargetCasting != null && x.OnTargetCasting(x, skill, targets)).ToList();
                            triggeredFx.AddRange(triggeredCastingFx);

                            foreach (var target in targets)
                            {
                                // For each target, OnTargetCastedTo is checked before OnUse and
                                // its end callback runs after, so the effect can wrap that single
                                // hit.
                                var triggeredCastedFx = Timeline.ActiveEffects.Where(x => x.Target == target).Where(x => x.OnTargetCastedTo != null && x.OnTargetCastedTo(x, readyEntity, skill)).ToList();

                                skill.OnUse.Invoke(skill, readyEntity, target);

                                triggeredCastedFx.Where(x => x.OnTargetCastedToEnd != null).ToList().ForEach(x => x.OnTargetCastedToEnd(x, readyEntity, skill));

                                triggeredFx.AddRange(triggeredCastedFx);
                            }

                            Timeline.AddSkill(skill);
                            // Power is paid after the skill has been applied to all targets.
                            readyEntity.CurrentPower -= skill.Attributes.GetValInt("PowerReq");

                            triggeredCastingFx.Where(x => x.OnTargetCastingEnd != null).ToList().ForEach(x => x.OnTargetCastingEnd(x, skill, targets));
                        }

                        yield return StartCoroutine(AnimateAndHalt("UseSkill", ui, new List<object>
                        {
                            skill,
                            readyEntity,
                            targets,
                            triggeredFx,
                            RoomInfo
                        }));

                        // Leaves the ready loop as soon as one side is beaten; the outer check at the
                        // end of the tick loop then ends the room.
                        if (RoomInfo.IsWinOrLose()) break;
                        readyEntity = Timeline.GetReady();
                    }

                    // Handles effects whose cooldown ended this tick; OnCdEnd may remove the
                    // effect, and if it did, OnCleared runs for it.
                    var readyActiveFx = Timeline.GetReadyActiveEffect();
                    while (readyActiveFx != null)
                    {
                        var isTriggered = readyActiveFx.OnCdEnd != null && readyActiveFx.OnCdEnd(readyActiveFx, RoomInfo);
                        if (!Timeline.ActiveEffects.Contains(readyActiveFx) && readyActiveFx.OnCleared != null)
                        {
                            readyActiveFx.OnCleared(readyActiveFx);
                        }

                        yield return StartCoroutine(AnimateAndHalt("ActiveEffectCdEnd", ui, new List<object>
                        {
                            readyActiveFx,
                            RoomInfo,
                            isTriggered
                        }));
                        readyActiveFx = Timeline.GetReadyActiveEffect();
                    }

                    yield return StartCoroutine(AnimateAndHalt("EndOfFrame", ui, null));

                    yield return new WaitForEndOfFrame();

                    // The room ends only at this point, after the tick's ready entities and
                    // effects are drained.
                    if (RoomInfo.IsWinOrLose()) break;
                }

                // Losing credits only fully cleared rooms, e.g. losing in the third room (i = 2)
                // of 4 gives progress 0.5.
                if (RoomInfo.IsLose())
                {
                    CleanTimeline();
                    SetTravelResult(i / (float) roomCount);
                    yield return StartCoroutine(AnimateAndHalt("Lose", ui, null));
                    yield break;
                }

                // loot

                foreach (var mob in RoomInfo.Mobs)
                {
                    // The cast relies on every entry in Mobs having come from MobDatabase.
                    var drops = ((Mob) mob).DetermineDrops();
                    var currentDrops = new List<Item>();
                    foreach (var drop in drops)
                    {
                        currentDrops.Add(drop);
                        // Drops scale to the mob's level, which AdjustToLevel set from the dungeon
                        // level.
                        drop.AdjustToLevel(mob.Level);
                        TravelResult.GainedItems.Add(drop);
                    }

                    if (ui.CombatFeedUi != null && drops.Count > 0)
                    {
                        ui.CombatFeedUi.AddLoot(mob, currentDrops);
                    }
                }

                i++;
            }

            // Reaching here means every room was cleared, so progress 1.0 marks the run Done.
            CleanTimeline();
            SetTravelResult(1.0f);
            yield return StartCoroutine(AnimateAndHalt("Win", ui, new List<object>
            {
                RoomInfo
            }));
        }

        /// <summary>
        /// Runs OnCleared for each remaining effect, then removes DungeonMod modifiers from the
        /// hero and all owned companions, not only those in the party.
        /// </summary>
        private void CleanTimeline()
        {
            foreach (var fx in Timeline.ActiveEffects)
            {
                if (fx.OnCleared != null)
                {
                    fx.OnCleared(fx);
                }
            }
            _gameController.Player.Hero.Attrs.ForEach(x => x.Mods.RemoveAll(y => y.DungeonMod));
            _gameController.Player.Companions.ForEach(x => x.Attrs.ForEach(y => y.Mods.RemoveAll(z => z.DungeonMod)));
        }

        /// <summary>
        /// With level 10 and progress 0.5: xp = (int)(20 × 1.1^10 × 0.5) = (int)25.9 = 25, and
        /// credits = (int)(5 × 1.12^10 × 0.5) = (int)7.76 = 7.
        /// </summary>
        public void SetTravelResult(float progress)
        {
            TravelResult.Progress = progress;
            // Compared with a tolerance rather than ==, so float progress that is close to 1.0
            // still counts as complete.
            TravelResult.Done = (System.Math.Abs(progress - 1.0f) < 0.001f);
            TravelResult.GainedXp = (int)(20f * Mathf.Pow(1.1f, CurrentDungeon.Level) * progress);
            TravelResult.GainedCredits = (int)(5f * Mathf.Pow(1.12f, CurrentDungeon.Level) * progress);

            if (TravelResult.Done)
            {
                // The completion bonus is added before the first-clear ×6, e.g. at level 0: xp (20
                // + 2) × 6 = 132, credits (5 + 1) × 6 = 36.
                TravelResult.GainedXp += (int)(2f * Mathf.Pow(1.1f, CurrentDungeon.Level));
                TravelResult.GainedCredits+= (int)(1f * Mathf.Pow(1.12f, CurrentDungeon.Level));

                // CompletedDungeons is only read here, so the first-clear bonus applies whenever
                // the id is absent.
                if (!_gameController.Player.CompletedDungeons.Contains(CurrentDungeon.Id))
                {
                    TravelResult.GainedXp *= 6;
                    TravelResult.GainedCredits *= 6;
                    TravelResult.GainedItems.Add(_databaseController.ItemDatabase.GetDarkOrb());
                }

                if (CurrentDungeon.CompanionDrops != null)
                {
                    foreach (var comDrop in CurrentDungeon.CompanionDrops)
                    {
                        // Companions the player already owns are never offered again.
                        if (_gameController.Player.Companions.Any(x => x.Id == comDrop.CompanionId)) continue;

                        // The roll is skipped when above DropRate, so a DropRate of 0.25 passes
                        // about a quarter of the time and 1 or more always passes.
                        if (Random.Range(0f, 1f) > comDrop.DropRate) continue;

                        var companion = (Companion) _databaseController.CompanionDatabase.Companions.First(x => x.Id == comDrop.CompanionId).Clone();
                        companion.SetLevel(CurrentDungeon.Level);
                        TravelResult.GainedCompanions.Add(companion);
                    }
                }
            }
        }

        /// <summary>
        /// A null ui returns at once, so the simulation can run without animation. Otherwise
        /// Animate is started and this coroutine waits frame by frame until Animating is false.
        /// </summary>
        public IEnumerator AnimateAndHalt(string animationName, DungeonPanelUi ui, List<object> objects)
        {
            if (ui == null) yield break;

            Animating = true;
            StartCoroutine(ui.Animate(animationName, objects));

            while (Animating)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Reads the attributes damageType + "Mod" from the attacker and damageType + "Def" from
        /// the target. For example, damage 50 with Mod 4 and Def 100 gives 50 × 2 × 0.995^100 ≈
        /// 60.6, which rounds up to 61 health lost.
        /// </summary>
        public void ApplyDamage(EntityBase fromEntity, EntityBase targetEntity, string damageType, float damage)
        {
            var fromMod = fromEntity.Attrs.GetVal(damageType + "Mod");
            var targetMod = targetEntity.Attrs.GetVal(damageType + "Def");

            // Heal uses the full Mod; every other type uses half of it, so Mod 2 leaves damage
            // unchanged.
            damage = damageType != "Heal"
                ? damage * (fromMod / 2f)
                : damage * fromMod;

            // Each point of Def cuts the amount by a compounding 0.5%.
            damage *= Mathf.Pow(0.995f, targetMod);
            targetEntity.CurrentHealth -= Mathf.CeilToInt(damage);
            // Keeps health between 0 and the entity's Health attribute.
            targetEntity.CurrentHealth = Mathf.Clamp(targetEntity.CurrentHealth, 0, targetEntity.Attrs.GetValInt("Health"));
        }
    }
}
