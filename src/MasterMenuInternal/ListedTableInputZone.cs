/*
 * Implements table and list input zones that chain backlights into vertical routes. The listed,
 * settings and custom-effects zones collect the active MasterMenuListedRouteItem children that
 * have a backlight, register them and link neighbours up and down, with no wrap at either end. The
 * credits zone builds its chain from the scroll content lines and puts the title above the first
 * line. Left from any line goes to the social transition backlight, and right from the social
 * backlights returns to the last content line shown. SingleButtonInputZone presses its one button
 * on the use input.
 */
using Rewired;
using DALRITRO.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace MasterMenuInternal
{
    /// <summary>
    /// Its Init builds the list chain after the base raw-table setup.
    /// </summary>
    public class ListedTableInputZone : MasterMenuRawTableInputZone
    {
        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            SetBacklightRoutes();
        }

        /// <summary>
        /// Uses the repeating up and down signals, so holding a direction keeps stepping through
        /// the list.
        /// </summary>
        protected override void UpdateRouteInput()
        {
            if (inputPlayer.downRepeat)
            {
                ShowBacklightOnRouteDown();
            }
            if (inputPlayer.upRepeat)
            {
                ShowBacklightOnRouteUp();
            }
        }

        private void SetBacklightRoutes()
        {
            // Passing false skips inactive children; the order returned follows the hierarchy,
            // which fixes the top-to-bottom route order.
            MasterMenuListedRouteItem[] routes = GetComponentsInChildren<MasterMenuListedRouteItem>(false);
            // Items without a backlight are dropped before linking, so they never break the chain.
            routes = routes.Where(item => item.backlight != null).ToArray();
            int count = routes.Length;

            for (int i = 0; i < count; i++)
            {
                BaseBacklight backlight = routes[i].backlight;
                AddBacklight(backlight);
            }

            // Starts at 1 so each pair is linked once in both directions; with 3 items, 0 and 1
            // link, then 1 and 2, leaving 0 with no up and 2 with no down. With 0 or 1 item, no
            // routes are set.
            for (int i = 1; i < count; i++)
            {
                BaseBacklight nextBacklight = routes[i].backlight;
                BaseBacklight currentBacklight = routes[i - 1].backlight;
                nextBacklight.route.up = currentBacklight;
                currentBacklight.route.down = nextBacklight;
            }
        }
    }

    public class OptionsControlsInputZone : MasterMenuRawTableInputZone { }

    public class OptionsCreditsInputZone : MasterMenuRawTableInputZone
    {
        /// <summary>
        /// The IDs of the content lines, used by ShowBacklight to tell them apart from the title
        /// and social backlights.
        /// </summary>
        private HashSet<int> _contentBacklightsIds = new HashSet<int>();

        [SerializeField]
        private Transform _scrollRectContent;

        [SerializeField]
        private BaseBacklight[] _socialBacklights;

        [SerializeField]
        private BaseBacklight _socialTransitionBacklight;

        private List<BaseBacklight> _contentBacklights;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            CaptureContentBacklights();
            SetContentRoutes();

            // SetTitleRoute reads _contentBacklights[0], so the scroll content must hold at least
            // one active OptionsCreditsItem when Init runs.
            SetTitleRoute();
        }

        /// <summary>
        /// Left and right fire once per press, while up and down repeat while held.
        /// </summary>
        protected override void UpdateRouteInput()
        {
            if (inputPlayer.left)
            {
                ShowBacklightOnRouteLeft();
            }
            if (inputPlayer.right)
            {
                ShowBacklightOnRouteRight();
            }

            if (inputPlayer.downRepeat)
            {
                ShowBacklightOnRouteDown();
            }
            if (inputPlayer.upRepeat)
            {
                ShowBacklightOnRouteUp();
            }
        }

        public override bool ShowBacklight(BaseBacklight backlight)
        {
            bool isSuccess = base.ShowBacklight(backlight);
            // Only a successful move onto a content line retargets the social routes; moves onto
            // the title or social backlights leave them as they were.
            if (isSuccess && _contentBacklightsIds.Contains(backlight.id))
            {
                BaseBacklight currentBacklight = this.currentBacklight;
                for (int i = 0, count = _socialBacklights.Length; i < count; i++)
                {
                    _socialBacklights[i].route.right = currentBacklight;
                }
            }

            return isSuccess;
        }

        private void CaptureContentBacklights()
        {
            // Only direct children of the scroll content are scanned, in sibling order.
            int childCount = _scrollRectContent.childCount;
            _contentBacklights = new List<BaseBacklight>(childCount);
            for (int i = 0; i < childCount; i++)
            {
                Transform childTransform = _scrollRectContent.GetChild(i);

                if (!childTransform.gameObject.activeSelf)
                {
                    continue; //ignoring inactive content lines
                }

                // Active children without an OptionsCreditsItem are skipped, so they get no
                // backlight or route.
                OptionsCreditsItem item = childTransform.GetComponent<OptionsCreditsItem>();
                if (item == null)
                {
                    continue;
                }

                BaseBacklight backlight = item.backlight;
                _contentBacklights.Add(backlight);
                _contentBacklightsIds.Add(backlight.id);
                AddBacklight(backlight);
            }
        }

        private void SetContentRoutes()
        {
            // Starts at index 1, so every line except the first gets its up and left routes here;
            // SetTitleRoute gives the first line its routes.
            for (int i = _contentBacklights.Count, sectionsIndex = 1; sectionsIndex < i; sectionsIndex++)
            {
                BaseBacklight currentBackLight = _contentBacklights[sectionsIndex];
                BaseBacklight prevBackligt = _contentBacklights[sectionsIndex - 1];

                currentBackLight.route.up = prevBackligt;
                currentBackLight.route.left = _socialTransitionBacklight;

                prevBackligt.route.down = currentBackLight;
            }
        }

        private void SetTitleRoute()
        {
            BaseBacklight firstSectionBacklight = _contentBacklights[0];

            // The title and the first content line are linked both ways, so up from the first line
            // returns to the title.
            _titleBacklight.route.down = firstSectionBacklight;
            firstSectionBacklight.route.up = _titleBacklight;
            firstSectionBacklight.route.left = _socialTransitionBacklight;
        }
    }

    /// <summary>
    /// Derives from the base zone rather than the raw-table zone, so it has no title backlight and
    /// no table-slide hot keys, only the list chain.
    /// </summary>
    public class OptionsCustomEffectsInputZone : MasterMenuBaseInputZone
    {
        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            SetBacklightRoutes();
        }

        protected override void UpdateRouteInput()
        {
            if (inputPlayer.downRepeat)
            {
                ShowBacklightOnRouteDown();
            }
            if (inputPlayer.upRepeat)
            {
                ShowBacklightOnRouteUp();
            }
        }

        private void SetBacklightRoutes()
        {
            MasterMenuListedRouteItem[] routes = GetComponentsInChildren<MasterMenuListedRouteItem>(false);
            routes = routes.Where(item => item.backlight != null).ToArray();
            int count = routes.Length;

            for (int i = 0; i < count; i++)
            {
                BaseBacklight backlight = routes[i].backlight;
                AddBacklight(backlight);
            }

            for (int i = 1; i < count; i++)
            {
                BaseBacklight nextBacklight = routes[i].backlight;
                BaseBacklight currentBacklight = routes[i - 1].backlight;
                nextBacklight.route.up = currentBacklight;
                currentBacklight.route.down = nextBacklight;
            }
        }
    }

    public class OptionsProgressInputZone : MasterMenuRawTableInputZone { }

    public class OptionsSettingsInputZone : MasterMenuRawTableInputZone
    {
        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            SetBacklightRoutes();
        }

        /// <summary>
        /// The empty override keeps the base table-wide backlight setup from running; only the list
        /// items become this zone's backlights.
        /// </summary>
        protected override void InitAllTableBacklights() { return; }

        protected override void UpdateRouteInput()
        {
            if (inputPlayer.downRepeat)
            {
                ShowBacklightOnRouteDown();
            }
            if (inputPlayer.upRepeat)
            {
                ShowBacklightOnRouteUp();
            }
        }

        private void SetBacklightRoutes()
        {
            MasterMenuListedRouteItem[] routes = GetComponentsInChildren<MasterMenuListedRouteItem>(false);
            routes = routes.Where(item => item.backlight != null).ToArray();
            int count = routes.Length;

            for (int i = 0; i < count; i++)
            {
                BaseBacklight backlight = routes[i].backlight;
                AddBacklight(backlight);
            }

            for (int i = 1; i < count; i++)
            {
                BaseBacklight nextBacklight = routes[i].backlight;
                BaseBacklight currentBacklight = routes[i - 1].backlight;
                nextBacklight.route.up = currentBacklight;
                currentBacklight.route.down = nextBacklight;
            }
        }
    }

    public class SimpleRawTableInputZone : MasterMenuRawTableInputZone { }

    /// <summary>
    /// A zone holding one backlit button, which opens highlighted and is pressed by the use input.
    /// </summary>
    public class SingleButtonInputZone : MasterMenuBaseInputZone
    {
        [SerializeField]
        [FormerlySerializedAs("button")]
        private UIBacklightButton _backlight;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            AddBacklight(_backlight);
            currentBacklight = _backlight;
        }

        public override void OnOpen()
        {
            // Always shows _backlight on open, whatever currentBacklight was left as.
            ShowBacklight(_backlight);
        }

        public override void OnClose()
        {
            HideBacklight();
        }

        public override void UpdateInput()
        {
            // Active input takes priority, as in the two-button zones, so the use input is ignored
            // in frames it consumes.
            if (UpdateActiveInput())
            {
                return;
            }

            UpdateHotInput();

            UpdateNavigationInput();
        }

        private void UpdateNavigationInput()
        {
            if(inputPlayer.use)
            {
                Input_Confirm();
            }
        }

        private void Input_Confirm()
        {
            _backlight.Press();
        }
    }
}
