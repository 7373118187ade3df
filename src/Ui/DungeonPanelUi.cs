/*
 * Builds and animates the dungeon run view. Show lays out a start door, one room per dungeon room
 * stacked 6 units apart on the y axis, an end door and the player's hero avatar, then starts the
 * simulation. Animate is a coroutine that receives an animation name and a positional object list,
 * and each case moves entities, spawns effect sprites, flashes health changes or keeps
 * active-effect icons in sync with the timeline. _roomEntities maps an entity's UniqueId to its
 * on-screen object, and _activeEffectUis maps each effect to its icon; both are rebuilt on every
 * room entry. Skip, Escape, Lose and Win all destroy every child of the dungeon transform and show
 * the result panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Helper;
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
	// ReSharper disable once InconsistentNaming
	public class DungeonPanelUi : BasePanelUi
	{
		/// <summary>
		/// Resolved with Get in Show and not before, so Animate and the helpers depend on Show
		/// having run first.
		/// </summary>
		private UiController _uiController;
		protected DungeonController _dungeonController;
		private MapController _mapController;
		private GameController _gameController;
		private PrefabController _prefabController;
		private SpriteController _spriteController;
		private SoundController _soundController;

		private Button _skipButton;

		private Text _headingText;

		public CombatFeedUi CombatFeedUi;

		private Transform _dungeonTransform;
		/// <summary>
		/// Room objects in creation order; list index equals RoomInfo.Index, and room k sits at
		/// local y = 6 * (k + 1).
		/// </summary>
		private List<GameObject> _dungeonRooms;
		private GameObject _mainHero;
		private GameObject _startDoor;
		/// <summary>
		/// With 3 rooms at y 6, 12 and 18, the end door goes one step further, at y 24.
		/// </summary>
		private GameObject _endDoor;
		/// <summary>
		/// Keyed by entity UniqueId and created on the first EnterRoom, so it is null until a room
		/// has been entered.
		/// </summary>
		private Dictionary<string, DungeonEntityUi> _roomEntities;
		/// <summary>
		/// Also null until the first EnterRoom; CleanActiveEffectUis checks for null, but
		/// UpdateActiveEffectVisuals does not.
		/// </summary>
		private Dictionary<ActiveEffect, ActiveEffectUi> _activeEffectUis;


		public override void WakeUp()
		{
			base.WakeUp();
		}
		
		public override void Show()
		{
            base.Show();

			// Keeps the device screen awake while the run plays.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			_uiController = Get<UiController>();
			_dungeonController = Get<DungeonController>();
			_mapController = Get<MapController>();
			_gameController = Get<GameController>();
			_prefabController = Get<PrefabController>();
			_spriteController = Get<SpriteController>();
			_soundController = Get<SoundController>();

		  // Looks up the scene object named "_Dungeon"; every spawned door, room, entity and text
		  // object is parented here, so Clean can clear them all at once.
		  _dungeonTransform = GameObject.Find("_Dungeon").transform;
			_dungeonRooms = new List<GameObject>();

			_skipButton = transform.Find("BottomPanel").Find("SkipButton").GetComponent<Button>();

			_headingText = transform.Find("TopPanel").Find("DungeonHeadingText").GetComponent<Text>();

			CombatFeedUi = transform.Find("BottomPanel").Find("CombatFeedMask").GetComponent<CombatFeedUi>();

			_skipButton.onClick.AddOnlyListener(SkipClicked);

			DungeonDefinition dungeonDef = _dungeonController.CurrentDungeon;

			_headingText.text = dungeonDef.Name;

			GameObject prefabDoor = _prefabController.GetPrefab("DungeonDoor");
			GameObject prefabRoom = _prefabController.GetPrefab("DungeonRoom");
			GameObject prefabEntity = _prefabController.GetPrefab("DungeonEntity");

			_startDoor = Instantiate(prefabDoor);
			_startDoor.transform.SetParent(_dungeonTransform, false);

			// The loop starts at 1 so the first room (list index 0) sits one 6-unit step above the
			// start door.
			for (int i = 1; i <= dungeonDef.DungeonRooms.Count; i++)
			{
				GameObject room = Instantiate(prefabRoom);
				room.transform.SetParent(_dungeonTransform, false);
				room.transform.localPosition = new Vector3(0, 6 * i, 0);

				_dungeonRooms.Add(room);
			}

			_endDoor = Instantiate(prefabDoor);
			_endDoor.transform.SetParent(_dungeonTransform, false);
			_endDoor.transform.localPosition = new Vector3(0, 6 * (_dungeonRooms.Count + 1), 0);

			// Create dynamic avatar
      _mainHero = Instantiate(prefabEntity);
      _mainHero.transform.Find("EntityAvatar").GetComponent<EntityAvatar>().Set(_gameController.Player.Hero);
			_mainHero.transform.SetParent(_dungeonTransform, false);
			// The hero starts on the start door and walks into room 0 on the first EnterRoom.
			_mainHero.transform.localPosition = _startDoor.transform.localPosition;
			_mainHero.transform.Find("EntityName").GetComponent<TextMesh>().text =
			  _gameController.Player.Hero.StageName;

			// Started only after the rooms, doors and hero exist, because the Animate cases index
			// _dungeonRooms and move _mainHero.
			_dungeonController.StartSimulate();
			
			Get<SoundController>().PlayMusic(dungeonDef.IsBoss ? "DungeonBoss" : "DungeonNormal");
		}

		/// <summary>
		/// Expected objects by name: EnterRoom [RoomInfo]; UseSkill [Skill, user, targets,
		/// triggered effects, RoomInfo]; ActiveEffectCdEnd [effect, RoomInfo, triggered bool]; Win
		/// [RoomInfo]. Lose and EndOfFrame ignore the list. Any name, known or not, ends by
		/// clearing Animating.
		/// </summary>
		public virtual System.Collections.IEnumerator Animate(string animationName, List<object> objects)
		{
			List<string> keysToDelete = new List<string>();

			switch (animationName)
			{
				case "EnterRoom" :
					RoomInfo roomInfo = (RoomInfo) objects[0];
					Vector3 roomPos = _dungeonRooms[roomInfo.Index].transform.localPosition;

					CleanActiveEffectUis();

					// If not the first room, destroy prev
					if (roomInfo.Index != 0)
					{
						// Destroy everyone except persistent hero
						foreach (KeyValuePair<string, DungeonEntityUi> item in _roomEntities)
						{
							// Heros[0] is the persistent hero drawn by _mainHero, so its entry and
							// object survive the room change.
							if (item.Key == roomInfo.Heros[0].UniqueId) continue;

							Destroy(item.Value.Obj);
							keysToDelete.Add(item.Key);
						}

						// Removal is deferred to a separate pass because a Dictionary cannot be
						// changed while it is being enumerated.
						keysToDelete.ForEach(x => { _roomEntities.Remove(x); });

						// Move to the door
						yield return StartCoroutine(MoveTo(_mainHero.transform, _dungeonRooms[roomInfo.Index - 1].transform.localPosition, false, 2f));
					}

					// Move into the room
					yield return StartCoroutine(MoveTo(_mainHero.transform, roomPos, true, 2f));


					// Move to center of the heroes
					yield return StartCoroutine(MoveTo(_mainHero.transform, roomPos + new Vector3(-2f, 0f, 0f) + new Vector3(0f, (roomInfo.Heros.Count - 1) * 0.8f), false, 2f));

					// Add mobs
					_roomEntities = new Dictionary<string, DungeonEntityUi>();
					// Both maps are replaced; the main hero's entry is added back just below,
					// pointing at the same _mainHero object.
					_activeEffectUis = new Dictionary<ActiveEffect, ActiveEffectUi>();

					DungeonEntityUi entityUi = new DungeonEntityUi();
					entityUi.Set(_mainHero, roomInfo.Heros[0]);
					_roomEntities.Add(roomInfo.Heros[0].UniqueId, entityUi);

					// Hero column at x - 2, with hero i at (n - 1) * 0.8 - i * 1.6; for 3 heroes
					// the main hero is at +1.6 and the others at 0 and -1.6, centred on the room.
					int i = 1;
					foreach (EntityBase hero in roomInfo.Heros.Skip(1))
					{
					  GameObject obj = Instantiate(_prefabController.GetPrefab("DungeonEntity"));
            obj.transform.Find("EntityAvatar").GetComponent<EntityAvatar>().Set((Hero) hero);
            obj.transform.SetParent(_dungeonTransform, false);
						obj.transform.localPosition = roomPos + new Vector3(-2f, 0f, 0f);

						// Offset (heroes)
						obj.transform.localPosition -= new Vector3(0, i * 1.6f, 0f);
						obj.transform.localPosition += new Vector3(0, (roomInfo.Heros.Count - 1) * 0.8f);

						obj.transform.Find("EntityName").GetComponent<TextMesh>().text = hero.StageName;

						entityUi = new DungeonEntityUi();
						entityUi.Set(obj, hero);
						_roomEntities.Add(hero.UniqueId, entityUi);

						i++;
					}

					// Mobs use the same spacing at x + 2 but count from 0, so 3 mobs sit at +1.6,
					// 0 and -1.6.
					i = 0;
					foreach (EntityBase mob in roomInfo.Mobs)
					{
            // Create dynamic avatar
            GameObject obj = Instantiate(_prefabController.GetPrefab("DungeonEntity"));
            obj.transform.Find("EntityAvatar").GetComponent<EntityAvatar>().Set((Mob) mob);
            obj.transform.SetParent(_dungeonTransform, false);
						obj.transform.localPosition = roomPos + new Vector3(2f, 0f, 0f);
						
						// Offset (mobs)
						obj.transform.localPosition -= new Vector3(0, i * 1.6f, 0f);
						obj.transform.localPosition += new Vector3(0, (roomInfo.Mobs.Count - 1) * 0.8f);

						obj.transform.Find("EntityName").GetComponent<TextMesh>().text = mob.StageName;

						entityUi = new DungeonEntityUi();
						entityUi.Set(obj, mob);
						_roomEntities.Add(mob.UniqueId, entityUi);

						i++;
					}

					// Icons can only be created now, because each one is parented under its
					// target's object in _roomEntities.
					UpdateActiveEffectVisuals();
				break;

				case "UseSkill":
					Skill skill = (Skill) objects[0];
					EntityBase user = (EntityBase) objects[1];
					List<EntityBase> targets = (List<EntityBase>) objects[2];
					List<ActiveEffect> triggeredFx = (List<ActiveEffect>) objects[3];

					roomInfo = (RoomInfo) objects[4];
					List<GameObject> skillEffectList = new List<GameObject>();

					// Add to simulation feed
					CombatFeedUi.AddSkillUse(user, skill, targets);

					// A null skill is a pass: a PASS label floats over the user, and the break
					// skips every skill visual.
					if (skill == null)
					{
						StartCoroutine(ShowPassText(_roomEntities.First(x => x.Value.Entity == user).Value.Obj));
						break;
					}

					// Play fx cast
					if (skill.SoundFxCast != null)
					{
						_soundController.PlaySound(skill.SoundFxCast);
					}

					// Create skill FX per target
					foreach (EntityBase target in targets)
					{
						// One sprite per target, and all of them start on the user's object.
						GameObject effectCast = Instantiate(_prefabController.GetPrefab("DungeonEffect"));
						effectCast.GetComponent<SpriteRenderer>().sprite = _spriteController.GetSprite(skill.EffectSprite);
						effectCast.transform.SetParent(_dungeonTransform, false);
						effectCast.transform.localPosition = _roomEntities[user.UniqueId].Obj.transform.localPosition;

						skillEffectList.Add(effectCast);
					}

					// Move cast skill to the door
					int c = 0;
					foreach (GameObject skillEffect in skillEffectList)
					{
						// If it's the last one
						if (c == skillEffectList.Count - 1)
						{
							yield return StartCoroutine(MoveTo(skillEffect.transform, _dungeonRooms[roomInfo.Index].transform.localPosition, false, 6f, true));
						}
						else
						{
							StartCoroutine(MoveTo(skillEffect.transform, _dungeonRooms[roomInfo.Index].transform.localPosition, false, 6f, true));
						}
						c++;
					}

					// Move cast fx to declared targets
					c = 0;
					foreach (GameObject skillEffect in skillEffectList)
					{
						// If it's the last one
						if (c == skillEffectList.Count - 1)
						{
							// targets[c] pairs each sprite with the target it was created for,
							// since both lists share the same order.
							yield return StartCoroutine(MoveTo(skillEffect.transform, _roomEntities[targets[c].UniqueId].Obj.transform.localPosition, false, 6f, true));
						}
						else
						{
							StartCoroutine(MoveTo(skillEffect.transform, _roomEntities[targets[c].UniqueId].Obj.transform.localPosition, false, 6f, true));
						}
						c++;
					}

					// Destroy fx casts
					skillEffectList.ForEach(x => Destroy(x));

					// Flash result
					foreach (KeyValuePair<string, DungeonEntityUi> item in _roomEntities)
					{
						// Health text appears only for entities whose current health differs from
						// HealthLastVal.
						StartCoroutine(ShowCombatText(item.Value.Obj, item.Value.Entity.CurrentHealth, item.Value.HealthLastVal));
						item.Value.UpdateBars();
					}

					// Flash triggered FX on target
					c = 0;
					// Same pattern as the moves: all flashes start together and only the last one,
					// lasting 0.6 s, is awaited.
					foreach (ActiveEffect triggeredEffect in triggeredFx)
					{
						// If it's the last one
						if (c == triggeredFx.Count - 1)
						{
							yield return StartCoroutine(HighlightActiveEffect(_activeEffectUis[triggeredEffect]));
						}
						else
						{
							StartCoroutine(HighlightActiveEffect(_activeEffectUis[triggeredEffect]));
						}
						c++;
					}

					triggeredFx.ForEach(x => { HighlightActiveEffect(_activeEffectUis[x]); });

					UpdateActiveEffectVisuals();

					break;

				// The effect's icon flashes only when the effect triggered; health changes are
				// shown in either case.
				case "ActiveEffectCdEnd":
					ActiveEffect activeEffect = (ActiveEffect) objects[0];

					roomInfo = (RoomInfo) objects[1];
					bool triggered = (bool)objects[2];

					if (triggered)
					{
						yield return StartCoroutine(HighlightActiveEffect(_activeEffectUis[activeEffect]));
					}

					// Flash result
					foreach (KeyValuePair<string, DungeonEntityUi> item in _roomEntities)
					{
						StartCoroutine(ShowCombatText(item.Value.Obj, item.Value.Entity.CurrentHealth, item.Value.HealthLastVal));
						item.Value.UpdateBars();
					}

				  break;

				// Per-frame refresh of every entity, then the icons are synced with the timeline.
				case "EndOfFrame":
					foreach (KeyValuePair<string, DungeonEntityUi> item in _roomEntities)
					{
						item.Value.UpdateForFrame();
					}

					UpdateActiveEffectVisuals();
					break;

				case "Lose":

					Clean();
					_uiController.Show("ResultPanel");

					break;

				case "Win":

					// On a win, all but the main hero are removed, then the hero walks to the last
					// room and on to the end door with the camera following, before the result
					// panel opens.
					roomInfo = (RoomInfo) objects[0];

					CleanActiveEffectUis();

					// Destroy everyone except persistent hero
					foreach (KeyValuePair<string, DungeonEntityUi> item in _roomEntities)
					{
						if (item.Key == roomInfo.Heros[0].UniqueId) continue;

						Destroy(item.Value.Obj);
						keysToDelete.Add(item.Key);
					}

					keysToDelete.ForEach(x => { _roomEntities.Remove(x); });

					// Move victory
					yield return StartCoroutine(
						MoveTo(_mainHero.transform, _dungeonRooms[_dungeonRooms.Count - 1].transform.localPosition, false,
							2f));

					// Move along the room down the position of the end door
					yield return StartCoroutine(MoveTo(_mainHero.transform, _endDoor.transform.localPosition, true, 2f));

					// And only then, when it's done, show the result
					Clean();
					_uiController.Show("ResultPanel");

					break;
			}

			// Runs after every case, including the pass branch, which breaks out of the switch.
			_dungeonController.Animating = false;
		}

		public void UpdateActiveEffectVisuals()
		{
			// The timeline's effect list is the source of truth, applied in three passes: drop
			// icons for effects that are gone, create icons for new ones, then refresh and stack
			// the rest.
			List<ActiveEffect> currentFx = _dungeonController.Timeline.ActiveEffects;
			List<ActiveEffect> toDelete = new List<ActiveEffect>();

			// Destroy not used
			foreach (KeyValuePair<ActiveEffect, ActiveEffectUi> item in _activeEffectUis)
			{
				if (!currentFx.Contains(item.Key))
				{
					toDelete.Add(item.Key);
				}
			}

			// Deferred for the same reason as the room cleanup: the map cannot shrink while it is
			// being enumerated.
			toDelete.ForEach(x =>
			{
				Destroy(_activeEffectUis[x].gameObject);
				_activeEffectUis.Remove(x);
			});

			// Create missing
			foreach (ActiveEffect effect in currentFx.Where(x => !_activeEffectUis.ContainsKey(x)))
			{
			  ActiveEffectUi newUi = Instantiate(_prefabController.GetPrefab("ActiveEffect")).GetComponent<ActiveEffectUi>();
				// The indexer throws if the effect's target has no entry in _roomEntities.
				newUi.transform.SetParent(_roomEntities[effect.Target.UniqueId].Obj.transform, false);
				newUi.Set(effect, _spriteController);
			  _activeEffectUis.Add(effect, newUi);
			}

			// Update existing
			IEnumerable<IGrouping<EntityBase, ActiveEffect>> groupedFx = currentFx.GroupBy(x => x.Target);

			foreach (IGrouping<EntityBase, ActiveEffect> targetEffects in groupedFx)
			{
				int i = 0;

				foreach (ActiveEffect eff in targetEffects)
				{
					_activeEffectUis[eff].UpdateUi(eff);
					_activeEffectUis[eff].SetPos(i);

					i++;
				}
			}
		}

		/// <summary>
		/// Moves at a fixed speed per second until within 0.05 of pos; a step never passes pos.
		/// Stops early if the mover is destroyed mid-move.
		/// </summary>
		public System.Collections.IEnumerator MoveTo(Transform mover, Vector3 pos, bool cameraFollows, float speed, bool flipForDir = false)
		{
			// A null mover gives a zero distance, so the loop below never runs.
			Vector3 dist = mover != null ? pos - mover.localPosition : Vector3.zero;

			if (flipForDir)
			{
			  float abs = mover != null ? Mathf.Abs(mover.localScale.x) : 0;
				// Faces the mover along its horizontal travel by flipping the sign of x scale
				// while keeping its size; when dist.x is 0 the sign is negative.
				if (mover != null) mover.localScale = new Vector3((dist.x > 0 ? +1 : -1) * abs, mover.localScale.y, mover.localScale.z);
			}

			while (dist.magnitude > 0.05f)
			{
				if (mover == null) break;
				// Each step is speed * deltaTime capped at the remaining distance; at speed 2 and
				// 0.02 s per frame that is 0.04 units.
				if (mover != null) mover.localPosition += dist.normalized * Mathf.Min(speed * Time.deltaTime, dist.magnitude);

			  dist = mover != null ? pos - mover.localPosition : Vector3.zero;

				if (cameraFollows && mover != null)
				{
					// The camera follows in x and y but keeps its own z.
					Camera.main.transform.position = new Vector3(mover.position.x, mover.position.y, Camera.main.transform.position.z);
				}
				yield return new WaitForEndOfFrame();
			}
		}

		public System.Collections.IEnumerator HighlightActiveEffect(ActiveEffectUi activeEffectUi)
		{
			int i = 0;
			// Three blinks of 0.1 s on and 0.1 s off, 0.6 s in total.
			while (i < 3)
			{
				activeEffectUi.Highlight.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.1f);
				activeEffectUi.Highlight.gameObject.SetActive(false);

				yield return new WaitForSeconds(0.1f);
				i++;
			}
		}

		public System.Collections.IEnumerator ShowCombatText(GameObject obj, int currentHealth, int lastHealth)
		{
			// For example, 80 to 65 gives -15, drawn red with its own minus sign; a heal of 10
			// shows green as "+10". A difference of 0 spawns nothing and ends at once.
			int val = currentHealth - lastHealth;

			if (val != 0)
			{
				Color color = HexToColor.Convert("f90000ff");

				if (val > 0)
				{
					color = HexToColor.Convert("02dd1fff");
				}

				GameObject txtObj = Instantiate(_prefabController.GetPrefab("CombatText"));
				txtObj.transform.SetParent(_dungeonTransform, false);
				txtObj.transform.localPosition = obj.transform.localPosition + new Vector3(0, 0, -0.5f);
				txtObj.GetComponent<TextMesh>().text = val > 0 ? "+" + val : val.ToString();
				txtObj.GetComponent<TextMesh>().color = color;

				// Shrinks from 0.7 to 0.2 at 2 per second, about 0.25 s, then holds 0.5 s before
				// the text is removed.
				yield return StartCoroutine(MoveResize(txtObj.transform, 0.7f, 0.2f, 2f));

        yield return new WaitForSeconds(0.5f);

				Destroy(txtObj);
			}
		}

		/// <summary>
		/// Same float-and-shrink timing as the combat text, but always shown, as a yellow PASS.
		/// </summary>
		public System.Collections.IEnumerator ShowPassText(GameObject obj)
		{
			Color color = HexToColor.Convert("f6ff5bff");

			GameObject txtObj = Instantiate(_prefabController.GetPrefab("CombatText"));
			txtObj.transform.SetParent(_dungeonTransform, false);
			txtObj.transform.localPosition = obj.transform.localPosition + new Vector3(0, 0, -0.5f);
			txtObj.GetComponent<TextMesh>().text = "PASS";
			txtObj.GetComponent<TextMesh>().color = color;

			yield return StartCoroutine(MoveResize(txtObj.transform, 0.7f, 0.2f, 2f));

			yield return new WaitForSeconds(0.5f);

			Destroy(txtObj);
		}

		public System.Collections.IEnumerator MoveResize(Transform mover, float from, float to, float speed)
		{
			// It only shrinks: if from is already at or below to, the loop is skipped and the
			// scale snaps straight to to.
			mover.localScale = new Vector3(from, from, mover.localScale.z);

			while (mover.localScale.x > to)
			{
				mover.localScale -= new Vector3(1f, 1f, 0f) * speed * Time.deltaTime;

				yield return new WaitForEndOfFrame();
			}

			// Snaps to the exact target, because the last frame's step usually undershoots it.
			mover.localScale = new Vector3(to, to, mover.localScale.z);
		}
		
		public void SkipClicked()
		{
			// The simulation is cancelled before the view is torn down and the result panel opens.
			_dungeonController.CancelSimulate();
			Clean();
			
			_uiController.Show("ResultPanel");
		}

		public override void Escape()
		{
			base.Escape();

			// Escape does the same as the skip button.
			SkipClicked();
		}

		public void Clean()
		{
		  // Destroys every child under the dungeon root: doors, rooms, hero, entities, effect
		  // sprites and floating text.
		  foreach (Transform item in _dungeonTransform)
			{
				Destroy(item.gameObject);
			}
		}

		public void CleanActiveEffectUis()
		{
			if (_activeEffectUis == null) return;

			foreach (KeyValuePair<ActiveEffect, ActiveEffectUi> item in _activeEffectUis)
			{
				// The Unity null check skips icons that were already destroyed, for example along
				// with their parent entity.
				if (item.Value != null && item.Value.gameObject != null)
				{
					Destroy(item.Value.gameObject);
				}
			}

			_activeEffectUis.Clear();
		}
	}
}
