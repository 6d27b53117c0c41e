using APIs.DragAndDrop;
using Handlers.GameHandlers.PlayerHandlers.ProximityHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>The task panel's report, which a click signs.</summary>
        public static readonly Rect TaskReport = new Rect(960, 540, 600, 400);

        /// <summary>
        /// The task's object on the map and its panel in the HUD: the bell, with its interactable (and glow) and the
        /// zone a player uses it from, and the panel window (hidden until the bell is used) holding the medical
        /// report, which a click on it signs.
        /// </summary>
        static void TaskParts(GameTask task, GameObject map, GameObject hud)
        {
            TaskObjectHandler bell = Child<TaskObjectHandler>(map, "Bell");
            Interactable interactable = bell.gameObject.AddComponent<Interactable>();
            interactable.onClick = new UnityEvent();
            Child<SpriteRenderer>(bell.gameObject, "GlowEffect");
            Proximity zone = Child<Proximity>(bell.gameObject, "Proximity");
            BoxCollider2D reach = zone.gameObject.AddComponent<BoxCollider2D>();
            reach.isTrigger = true;
            Set(zone, "parentInteractable", interactable);
            Set(zone, "proximityCollider", reach);
            StartSettings.Apply(bell, reach);
            task.taskObject = bell;
            task.taskCompletionCallback = new UnityEvent();

            TaskPanelHandler window = Child<TaskPanelHandler>(hud, "Task Panel");
            window.gameObject.SetActive(false);
            window.taskIdToSpawn = task.taskId;
            task.taskPanel = window;
            var panel = new GameObject("Medical Report", typeof(RectTransform));
            panel.transform.SetParent(window.transform, false);
            panel.AddComponent<AudioSource>();
            panel.AddComponent<Prefabs.UI.Task_Panels.Common.Task>();
            MedicalReport report = panel.AddComponent<MedicalReport>();
            Set(report, "sign", Child<CanvasGroup>(panel, "Sign").gameObject);
            Set(report, "buttonsParent", Child<CanvasGroup>(panel, "Buttons").gameObject);
            Set(report, "sfx", new AudioClip[0]);
            Button sign = Button(panel, "Report", TaskReport);
            sign.onClick.AddListener(report.Clicked);
        }
    }
}
