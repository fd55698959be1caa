using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands a floor repairer to the interacting player. It reuses instances and never creates more
/// than m_MaxInstances.
/// </summary>
public class FloorRepairerDispenser : MonoBehaviour, IInteractable
{
    List<FloorRepairer> m_Active = new List<FloorRepairer>();

    [SerializeField]
    int m_MaxInstances;

    [SerializeField]
    FloorRepairer m_RepairerPrefab;

    public Transform TransformComponent { get; private set; }

    public void Interact(PlayerController actor)
    {
        FloorRepairer repairer = null;
        // Prefers an inactive instance and moves it to the list's end, keeping the least recently
        // used at the front. Changing the list inside foreach is tolerated only because the loop
        // breaks at once.
        foreach(FloorRepairer activeRepairer in m_Active)
        {
            if(!activeRepairer.gameObject.activeInHierarchy)
            {
                repairer = activeRepairer;

                m_Active.Remove(activeRepairer);
                m_Active.Add(activeRepairer);

                break;
            }
        }

        if(!repairer)
        {
            // Below the cap a new one is created. At the cap the least recently used grabbable
            // instance is taken, even if it is still active; when all are held, none is handed out.
            if(m_Active.Count < m_MaxInstances) {
                repairer = Instantiate(m_RepairerPrefab, TransformComponent.position, Quaternion.identity);
                m_Active.Add(repairer);
            }
            else {
                foreach(FloorRepairer activeRepairer in m_Active) {
                    if(activeRepairer.CanBeGrabbed) {
                        repairer = activeRepairer;

                        m_Active.Remove(activeRepairer);
                        m_Active.Add(activeRepairer);

                        break;
                    }
                }
            }
        }

        if(!repairer)
        {
            return;
        }

        repairer.gameObject.SetActive(true);
        repairer.transform.position = TransformComponent.position;
        actor.Grab(repairer);
    }

    private void Awake() {
        TransformComponent = transform;
    }
}
