/*
 * Gives the interacting player a floor repairer, reusing instances from a capped list ordered from
 * least to most recently handed out. An inactive instance is taken first; otherwise one is created
 * or reclaimed as described below.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorRepairerDispenser : MonoBehaviour, IInteractable
{
    /// <summary>
    /// Kept in use order: every handed-out instance is moved to the end, so the front holds the
    /// least recently used.
    /// </summary>
    List<FloorRepairer> m_Instances = new List<FloorRepairer>();

    [SerializeField]
    int m_MaxInstances;

    [SerializeField]
    FloorRepairer m_RepairerPrefab;

    public Transform TransformComponent { get; private set; }

    public void Interact(PlayerController actor)
    {
        FloorRepairer repairer = null;
        foreach(FloorRepairer instance in m_Instances)
        {
            if(!instance.gameObject.activeInHierarchy)
            {
                repairer = instance;

                // Changing the list inside foreach is only possible because the loop breaks right
                // after; another step of the enumerator would throw.
                m_Instances.Remove(instance);
                m_Instances.Add(instance);

                break;
            }
        }

        if(!repairer)
        {
            // Below the cap a new one is created. At the cap the least recently used grabbable
            // instance is taken, even if it is still active; when all are held, none is handed out.
            if(m_Instances.Count < m_MaxInstances) {
                repairer = Instantiate(m_RepairerPrefab, TransformComponent.position, Quaternion.identity);
                m_Instances.Add(repairer);
            }
            else {
                foreach(FloorRepairer instance in m_Instances) {
                    if(instance.CanBeGrabbed) {
                        repairer = instance;

                        m_Instances.Remove(instance);
                        m_Instances.Add(instance);

                        break;
                    }
                }
            }
        }

        if(!repairer)
        {
            return;
        }

        // A reclaimed or pooled instance is reactivated and moved back to the dispenser before the
        // player grabs it.
        repairer.gameObject.SetActive(true);
        repairer.transform.position = TransformComponent.position;
        actor.Grab(repairer);
    }

    private void Awake() {
        TransformComponent = transform;
    }
}
