/*
 * Busy overlay shown while a task runs: it fades in a background and a spinning decoration, hides
 * the ad banner, runs the task for the requested Type and reports the outcome through a callback.
 * The first Show overload handles LOADING and DOWNLOAD and passes back a string; the second
 * handles PROMOTION, SHARE, PURCHASE, PURCHASE_RESTORE and SERVICES and passes back only success.
 * Several cases call Show, do the work in its callback and report around a Hide. Hide(pause,
 * action) adds a timed hide, used as a fallback for store and leaderboard calls.
 */
using System;
using DG.Tweening;
using Telretor;
using Telretor.Application.Misc;
using Telretor.Platform;
using UnityEngine;
namespace Telretor.Application.Popups
{
    public class Process : Popup
    {
        #region ENUMS
        public enum Type
        {
            NONE,
            PROMOTION,
            SERVICES,
            SHARE,
            PURCHASE,
            PURCHASE_RESTORE,
            DOWNLOAD,
            LOADING
        }
        #endregion
        #region SECTIONS
        [Header("Process references")]
        public Node background;
        public Node decoration;
        public Texts texts;
        [Serializable]
        public struct Texts
        {
            public Entities.Text process;
        }
        public DisplaySong song;
        /// <summary>
        /// False until the first CustomShow; that first show leaves the background at fade 0, and
        /// every later show fades it in to 1 over 0.2 s.
        /// </summary>
        private bool isLoaded;
        #endregion
        #region ENGINE
        public override void OnShow()
        {
            base.OnShow();
        }
        public override void OnHide()
        {
            base.OnHide();
        }
        #endregion
        #region CUSTOMS
        public override bool CustomShow()
        {
            background.Create();
            background.SetFade(0f);
            if (isLoaded)
            {
                background.Sequence(background.Fade(0.2f,1f));
            }
            isLoaded = true;
            decoration.Create();
            decoration.SetFade(1f);
            decoration.SetScale(1.2f);
            decoration.SetRotation(0f);
            // The decoration shrinks from 1.2 to 1 over 0.2 s while a second sequence rotates it
            // with incremental loops, so each turn continues from where the last one ended.
            decoration.Spawn(decoration.Sequence(decoration.Scale(0.2f,1f).SetEase(Ease.InOutSine)),decoration.Sequence(decoration.RotateBy(1f,0f,0f,-100f),decoration.Loops(LoopType.Incremental)));
            // The banner is hidden while the overlay is up and displayed again in CustomHide.
            Ad.Hide(Ad.Type.BANNER);
            return false;
        }
        public override bool CustomHide()
        {
            background.Sequence(background.Fade(0.2f,0f));
            decoration.Sequence(decoration.Scale(0.2f,0f));
            // The process text is destroyed at once rather than faded out.
            texts.process.Destroy();
            // The 0.3 s delay lets the 0.2 s background fade and decoration shrink finish before
            // Destroy and OnHide.
            Sequence(Delay(0.3f),Finish(delegate
            {
                Destroy();
                OnHide();
            }));
            Ad.Display(Ad.Type.BANNER);
            return true;
        }
        /// <summary>
        /// Overload for tasks that return a string: id is used only by DOWNLOAD, and link is both
        /// the download source and, for LOADING, the value passed back. Types other than LOADING
        /// and DOWNLOAD do nothing and never call action.
        /// </summary>
        public virtual void Show(Type type,Action<bool,string> action,int id,string link = "")
        {
            switch(type)
            {
                case Type.LOADING:
                    texts.process.Create();
                    Show(delegate
                    {
                        // LOADING waits 0.15 s after showing, then reports true with link
                        // unchanged.
                        Sequence(Delay(0.15f),Finish(delegate
                        {
                            action(true,link);
                        }));
                    });
                break;
                case Type.DOWNLOAD:
                    texts.process.Create();
                    Show(delegate
                    {
                        StartCoroutine(ResouceDownloadWithCache.instance.CoroutineLoadFromCacheOrDownload(link,id,CachingType.AUDIO,delegate(float progress)
                        {
                            // Progress is a fraction shown as a whole percent, truncated by the
                            // int cast: 0.427 gives 42.7, shown as 42%.
                            texts.process.SetData((int)(100f * progress) + "%");
                            if((int)progress == 1f)
                            {
                                texts.process.SetData("Done!");
                            }
                        },delegate(WWW www,string path)
                        {
                            Sequence(Delay(0.1f),Finish(delegate
                            {
                                // A null path is reported as failure, as false with null.
                                if(path != null)
                                {
                                    action(true,path);
                                }
                                else
                                {
                                    action(false,null);
                                }
                            }));
                        }));
                    });
                break;
            }
        }
        /// <summary>
        /// Overload for tasks that report only success; parameter is used only as the argument to
        /// Purchases.Purchase. NONE, LOADING and DOWNLOAD match no case here and never call action.
        /// </summary>
        public virtual void Show(Type type,Action<bool> action,string parameter = "")
        {
            switch(type)
            {
                case Type.PROMOTION:
                    // PROMOTION reports false without showing when ads are disabled or the device
                    // is offline. Otherwise, if controller.p equals FINISH, the overlay shows for
                    // 1 s and still reports false; in any other state it reports true at once.
                    switch(Ad.state)
                    {
                        case Ad.State.DISABLE:
                            action(false);
                        break;
                        case Ad.State.ENABLE:
                            switch(Internet.Status())
                            {
                                case Internet.Type.OFFLINE:
                                    action(false);
                                break;
                                default:
                                    switch(controller.p)
                                    {
                                        case Controller.State.FINISH:
                                        Show(delegate
                                        {
                                            Hide(1f,delegate
                                            {
                                                action(false);
                                            });
                                        });
                                        break;
                                        default:
                                        action(true);
                                        break;
                                    }
                                break;
                            }
                        break;
                    }
                break;
                case Type.SHARE:
                    Show(delegate
                    {
                        #pragma warning disable 4014
                        // After a 1 s wait a screenshot is taken through the share camera: the
                        // first callback attaches the share render texture to it, the second
                        // renders it once and destroys it, the third detaches the texture.
                        Sequence(Delay(1f),Finish(delegate
                        {
                            Media.MakeScreenshot(controller.shareRenderTexture,delegate
                            {
                                controller.cameras.share.Create();
                                controller.cameras.share.SetRenderTexture(controller.shareRenderTexture);
                            },delegate
                            {
                                controller.cameras.share.GetComponent<Camera>().Render();
                                controller.cameras.share.Destroy();
                            },delegate
                            {
                                controller.cameras.share.SetRenderTexture(null);
                                // Two seconds later the screenshot is saved and shared with the
                                // best score; the suffix makes a best of 1 read "1 point" and any
                                // other value, such as 5, read "5 points".
                                Sequence(Delay(2f),Finish(delegate
                                {
                                    Media.SaveScreenshot();
                                    Share.Picture(String.Format("OMG! I scored {0} point{2} in # Splashy Tiles! Try to beat my score!\n{1}",controller.counter.values.score.best,Settings.GetStoreLink(),controller.counter.values.score.best == 1 ? string.Empty : "s"),delegate(Share.State state,Share.Service service)
                                    {
                                        // Only a FAILURE share result reports false; every other
                                        // state counts as success.
                                        Hide(delegate
                                        {
                                            switch(state)
                                            {
                                                case Share.State.FAILURE:
                                                action(false);
                                                break;
                                                default:
                                                action(true);
                                                break;
                                            }
                                        });
                                    });
                                }));
                            });
                        }));
                    });
                break;
                case Type.PURCHASE:
                    // A 15 s timed Hide is scheduled before Show as a fallback that reports false
                    // if the store has not answered; Purchase itself starts 1 s after the overlay
                    // shows.
                    Hide(15f,delegate
                    {
                        action(false);
                    });
                    Show(delegate
                    {
                        Sequence(Delay(1f),Finish(delegate
                        {
                            Purchases.Purchase(parameter,delegate(Purchases.State state)
                            {
                                switch(state)
                                {
                                    // Only SUCCESS reports true. Here the result is reported
                                    // before the overlay hides, whereas PURCHASE_RESTORE reports
                                    // inside Hide's callback.
                                    case Purchases.State.SUCCESS:
                                    action(true);
                                    break;
                                    case Purchases.State.FAILURE:
                                    case Purchases.State.PENDING:
                                    case Purchases.State.CANCELED:
                                    action(false);
                                    break;
                                }
                                Hide(delegate
                                {
                                    Debug.Log(state);
                                });
                            });
                        }));
                    });
                break;
                case Type.PURCHASE_RESTORE:
                    Hide(15f,delegate
                    {
                        action(false);
                    });
                    Show(delegate
                    {
                        Sequence(Delay(1f),Finish(delegate
                        {
                            Purchases.Restore(delegate(Purchases.State state)
                            {
                                Hide(delegate
                                {
                                    switch(state)
                                    {
                                        case Purchases.State.SUCCESS:
                                        action(true);
                                        break;
                                        case Purchases.State.FAILURE:
                                        case Purchases.State.PENDING:
                                        case Purchases.State.CANCELED:
                                        action(false);
                                        break;
                                    }
                                });
                            });
                        }));
                    });
                break;
                case Type.SERVICES:
                switch(Internet.Status())
                {
                    case Internet.Type.OFFLINE:
                    action(false);
                    break;
                    default:
                    // When Services.State() is false, the overlay shows while leaderboards are
                    // requested and hides when they answer, and a 5 s timed Hide reports false.
                    // When it is true, leaderboards open directly and true is reported at once.
                    if(!Services.State())
                    {
                        Show(delegate
                        {
                            Services.ShowLeaderboards(delegate(bool isDisplayed)
                            {
                                Hide();
                            });
                        });
                        Hide(5f,delegate
                        {
                            action(false);
                        });
                    }
                    else
                    {
                        Services.ShowLeaderboards();
                        action(true);
                    }
                    break;
                }
                break;
            }
        }
        /// <summary>
        /// Waits pause seconds, then hides the overlay and calls action in Hide's callback; the
        /// cases above use it as a timed fallback.
        /// </summary>
        public virtual void Hide(double pause,Action action)
        {
            Sequence(Delay(pause),Finish(delegate
            {
                Hide(delegate
                {
                    action();
                });
            }));
        }
        #endregion
    }
}
