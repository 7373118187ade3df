/*
 * Lets the player watch a rewarded video ad and reports a completed viewing through AdWatched.
 * Start hooks the button's click to ShowAd, and Update keeps the button enabled only while the
 * placement is ready. The result callback then decides whether to fire AdWatched.
 */
using Melvania.Base.Structure;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Melvania.RpgSimGame.Ui
{
    [RequireComponent(typeof(Button))]
    public class SkipTravelButton : BaseMonoBehaviour
    {
        [HideInInspector]
        public Action AdWatched;

        private Button _button;

        [HideInInspector]
        public readonly string PlacementId = "rewardedVideo";

        private void Start()
        {
            _button = GetComponent<Button>();
            if (_button)
            {
                _button.onClick.AddListener(ShowAd);
            }
        }

        private void Update()
        {
            // The button can be clicked only while a rewarded ad is ready.
            _button.interactable = Advertisement.IsReady(PlacementId);
        }

        private void ShowAd()
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };

            Advertisement.Show(PlacementId, options);
        }

        private void HandleShowResult(ShowResult result)
        {
            // Only a finished view raises AdWatched; skipped or failed results fall through and do
            // nothing.
            switch (result)
            {
                case ShowResult.Finished:
                    AdWatched.Invoke();
                    break;
            }
        }
    }
}
