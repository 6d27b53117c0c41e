/*
 * On Start, finds the Drag entry on the required EventTrigger and adds a listener that casts
 * UIController.Instance.c_task to sprayTaskMobile and calls its Drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

 [RequireComponent(typeof(EventTrigger))]
 public class SprayTaskTargetMobile : MonoBehaviour
 {
	 private EventTrigger et;

     void Start ()
     {
         et = GetComponent<EventTrigger>();
         int index = -1;
         for (int i = 0; i < et.triggers.Count; i++)
         {
             if (et.triggers[i].eventID == EventTriggerType.Drag)
                 index = i;
         }
			
         et.triggers[index].callback.AddListener((e) => ((sprayTaskMobile)UIController.Instance.c_task).Drag());		
     }
 }
