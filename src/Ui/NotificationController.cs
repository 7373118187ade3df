/*
 * Shows in-game pop-up messages one at a time and schedules device notifications for when a trip
 * ends. Show adds a request to a queue and displays it at once only when the panel is hidden.
 * Pressing OK or Cancel runs that message's callback and then takes the next request, and the
 * panel hides once the queue is empty. WakeUp finds the panel widgets and creates the queue, and
 * Init fetches the sprite, game and map controllers, so both must run before Show or Schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class NotificationController : SingletonMonoBehaviour
    {
        private GameObject _notificationPanel;
        private Text _notificationText;
        private Image _notificationImage;
        private Button _notificationButton;
        private Button _cancelButton;

        /// <summary>
        /// These hold the callbacks of the message on screen and are replaced each time a new
        /// message is displayed.
        /// </summary>
        private Action _customOnOk;
        private Action _customOnCancel;
        private EntityAvatarUi _notificationEntityAvatarUi;
        private SpriteController _spriteController;
        private GameController _gameController;
        private MapController _mapController;
        private Queue<NotificationInfo> _notificationQueue;
        /// <summary>
        /// One queued message: its text, an optional sprite and hero portrait, the button labels,
        /// whether Cancel is shown and the callback for each button.
        /// </summary>
        public class NotificationInfo
        {
            public String Text;
            public String SpriteName;
            public Hero Hero;
            public Action OnOk;
            public Action OnCancel;
            public string OkButtonText;
            public string CancelButtonText;
            public bool ShowCancel;
        }

        public override void WakeUp()
        {
            base.WakeUp();
            _notificationPanel = GameObject.Find("Canvas").transform.Find("NotificationPanel").gameObject;

            _notificationText = _notificationPanel.transform.Find("Panel").Find("Text").GetComponent<Text>();
            _notificationImage = _notificationPanel.transform.Find("Panel").Find("Image").GetComponent<Image>();
            _notificationButton = _notificationPanel.transform.Find("Panel").Find("OkButton").GetComponent<Button>();
            _cancelButton = _notificationPanel.transform.Find("Panel").Find("CancelButton").GetComponent<Button>();
            _notificationEntityAvatarUi = _notificationPanel.transform.Find("Panel").Find("EntityAvatarUi").GetComponent<EntityAvatarUi>();

            _notificationButton.onClick.AddOnlyListener(OnOk);
            _cancelButton.onClick.AddOnlyListener(OnCancel);
            _notificationQueue = new Queue<NotificationInfo>();
            // The panel starts hidden, so the first Show call displays its message immediately.
            _notificationPanel.SetActive(false);
        }

        public override void Init()
        {
            base.Init();
            _spriteController = Get<SpriteController>();
            _gameController = Get<GameController>();
            _mapController = Get<MapController>();
        }

        public void Show(string text, string spriteName = null, Hero hero = null, bool showCancel = false, 
            string okButtonText = "Continue", string cancelButtonText = "Cancel", Action onOk = null, Action onCancel = null)
        {
            _notificationQueue.Enqueue(new NotificationInfo
            {
               Text = text,
               SpriteName = spriteName,
               Hero = hero,
               OnOk = onOk,
               OnCancel = onCancel,
               ShowCancel = showCancel,
               OkButtonText = okButtonText,
               CancelButtonText = cancelButtonText
            });
            // While a message is visible, a new one just waits in the queue. For example, three
            // calls in a row show the first message and leave two waiting for later button
            // presses.
            if (!_notificationPanel.activeSelf)
                DequeueAndVisualise();
        }

        private void DequeueAndVisualise()
        {
            // An empty queue closes the panel, which is how the last OK or Cancel press hides it.
            if (_notificationQueue.Count == 0)
            {
                _notificationPanel.SetActive(false);
                return;
            }

            var info = _notificationQueue.Dequeue();
            _notificationPanel.SetActive(true);
            _notificationText.text = info.Text;

            // The sprite image and the hero avatar are each shown only when their field is set, so
            // a message can show either, both or neither.
            _notificationImage.gameObject.SetActive(info.SpriteName != null);
            if (info.SpriteName != null)
                _notificationImage.sprite = _spriteController.GetSprite(info.SpriteName);

            _notificationEntityAvatarUi.gameObject.SetActive(info.Hero != null);
            if (info.Hero != null)
                _notificationEntityAvatarUi.Set(info.Hero);

            _customOnOk = info.OnOk;
            _customOnCancel = info.OnCancel;
            _cancelButton.gameObject.SetActive(info.ShowCancel);

            // Both labels are rewritten for every message, so the defaults "Continue" and "Cancel"
            // come back whenever a caller omits them.
            _notificationButton.transform.Find("Text").GetComponent<Text>().text = info.OkButtonText;
            _cancelButton.transform.Find("Text").GetComponent<Text>().text = info.CancelButtonText;

            FixSize();
        }

        private void FixSize()
        {
            // Forces layout to be recomputed right away. The text's size fitter runs first, then
            // the panel's fitter and its vertical layout group, so the panel's height follows the
            // new text.
            Canvas.ForceUpdateCanvases();

            _notificationText.GetComponent<ContentSizeFitter>().SetLayoutVertical();
            _notificationPanel.transform.Find("Panel").GetComponent<ContentSizeFitter>().SetLayoutVertical();

            _notificationPanel.transform.Find("Panel").GetComponent<VerticalLayoutGroup>().CalculateLayoutInputVertical();
            _notificationPanel.transform.Find("Panel").GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
        }

        public void OnOk()
        {
            // The callback runs before the next message is taken. If it calls Show itself, the
            // panel is still active, so that message lands behind any already waiting.
            _customOnOk?.Invoke();
            DequeueAndVisualise();
        }

        public void OnCancel()
        {
            _customOnCancel?.Invoke();
            DequeueAndVisualise();
        }

        /// <summary>
        /// Builds the title and body of a device notification and schedules it for
        /// waitInfo.RealFinish through the UTNotifications manager. For dungeon trips,
        /// TravelResult.Done picks the success or failure wording, and any other wait type is
        /// treated as travel to a town. First throws if the current map has no dungeon or town with
        /// the destination id.
        /// </summary>
        public void Schedule(WaitInfo waitInfo)
        {
            string text;
            string title;
            if (waitInfo.Type == WaitType.Dungeon)
            {
                var dungeonDefinition =
                    _mapController.CurrentMap.Dungeons.First(x => x.Id == waitInfo.DestinationId);
                if (waitInfo.TravelResult.Done)
                {
                    title = $"Scavenge Successful!";
                    text = $"{_gameController.Player.Hero.StageName} returned from the scavenge in " +
                           $"{dungeonDefinition.Name} and waiting for you to check the results.";
                }
                else
                {
                    title = $"Scavenge Failed!";
                    text = $"The scavenge in {dungeonDefinition.Name} did not go well. {_gameController.Player.Hero.StageName} managed to escape with some loot.";
                }
            }
            else
            {
                var townDefinition =
                    _mapController.CurrentMap.Towns.First(x => x.Id == waitInfo.DestinationId);
                title = $"Travel Completed!";
                text = $"{_gameController.Player.Hero.StageName} arrived at the {townDefinition.Name} " +
                       $"and is waiting for you guidance.";
            }
            UTNotifications.Manager.Instance.ScheduleNotification(waitInfo.RealFinish, title, text);
        }

        public void CancelScheduled()
        {
            // Clears all scheduled device notifications at once.
            UTNotifications.Manager.Instance.CancelAllNotifications();
        }
    }
}
