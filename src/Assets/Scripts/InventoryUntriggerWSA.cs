using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds a helper that switches an EventTrigger's persistent listeners on or off by event type;
/// OnEnable returns at once.
/// </summary>
public class InventoryUntriggerWSA : MonoBehaviour {

    bool hoverDisabled;

    void OnEnable()
    {
        return;
    }

    private void SetEventTriggerState(EventTrigger ET, EventTriggerType ETType, UnityEngine.Events.UnityEventCallState NewState)
    {
        for (int i = 0; i < ET.triggers.Count; i++)
        {
            EventTrigger.Entry entry = ET.triggers[i];
            EventTrigger.TriggerEvent triggerEvent = entry.callback;

            // For each entry whose eventID equals ETType, every persistent listener on its
            // callback gets NewState. Other entries, and listeners added at runtime, are left
            // alone.
            for (int j = 0; j < triggerEvent.GetPersistentEventCount(); j++)
            {

                if (entry.eventID == ETType)
                {
                    triggerEvent.SetPersistentListenerState(j, NewState);
                }
            }
        }
    }

}
