/*
 * Plays a sequence of splash screens one after another and then calls back. WakeUp collects the
 * panel's direct children, in hierarchy order, as the screens. Animate runs as a coroutine: it
 * hides every screen, then for each one fades its direct children's Image and Text alpha up, holds
 * for one second, fades back down and deactivates it before moving on. The callback runs once the
 * last screen is gone.
 */
using Melvania.Base.Structure;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class IntroPanelUi : SingletonMonoBehaviour
    {
        public List<GameObject> SplashScreens;

        public override void WakeUp()
        {
            base.WakeUp();
            SplashScreens = new List<GameObject>();
            foreach (Transform child in transform)
            {
                SplashScreens.Add(child.gameObject);
            }
        }

        /// <summary>
        /// With an empty screen list the loop is skipped and onFinish runs on the coroutine's first
        /// step.
        /// </summary>
        public IEnumerator Animate(Action onFinish)
        {
            SplashScreens.ForEach(x => x.SetActive(false));

            for (int i = 0; i < SplashScreens.Count; i++)
            {
                SplashScreens[i].SetActive(true);

                // Alpha rises by Time.deltaTime each frame, so a fade takes about one second at
                // any frame rate: at 60 fps that is roughly 60 steps of 0.0167.
                float alpha = 0f;
                while (alpha < 1f)
                {
                    // Only direct children are faded; deeper descendants keep their own alpha.
                    foreach (Transform child in SplashScreens[i].transform)
                    {
                        Image imageComponent = child.GetComponent<Image>();
                        if (imageComponent != null)
                            imageComponent.color = new Color(imageComponent.color.r, imageComponent.color.g, imageComponent.color.b, Mathf.Clamp(alpha, 0, 1));

                        Text textComponent = child.GetComponent<Text>();
                        if (textComponent != null)
                            textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, Mathf.Clamp(alpha, 0, 1));
                    }
                    alpha += 1f * Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }

                yield return new WaitForSeconds(1f);

                // The clamp matters on this fade: the fade-in loop exits with alpha slightly past
                // 1, for example 1.01, which is applied as 1 on the first step here.
                while (alpha > 0f)
                {
                    foreach (Transform child in SplashScreens[i].transform)
                    {
                        Image imageComponent = child.GetComponent<Image>();
                        if (imageComponent != null)
                            imageComponent.color = new Color(imageComponent.color.r, imageComponent.color.g, imageComponent.color.b, Mathf.Clamp(alpha, 0, 1));

                        Text textComponent = child.GetComponent<Text>();
                        if (textComponent != null)
                            textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, Mathf.Clamp(alpha, 0, 1));
                    }
                    alpha -= 1f * Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }

                // Deactivating hides the whole screen even though its children were last set to a
                // small positive alpha rather than exactly 0.
                SplashScreens[i].SetActive(false);
            }

            onFinish();
        }
    }
}
