/*
 * Shows ghost popups at world positions using pooled instances, and registers itself with the
 * service locator in Awake.
 */
using UnityEngine;
using WeldaVik.Utility;

public class GhostSpawner : MonoBehaviour
{
    [SerializeField]
    private GhostFeedback m_GhostPrefab;
    private ObjectPool<GhostFeedback> m_GhostPool;

    private void Awake() {
        // The pool receives a test that treats a ghost as reusable while it is not visible, and a
        // factory that instantiates the prefab under this transform.
        m_GhostPool = new ObjectPool<GhostFeedback>(ghost => !ghost.IsVisible, () => Instantiate(m_GhostPrefab, transform));
        ServiceLocator.Provide(this);
    }

    public void SpawnAt(Vector2 pos) {
        GhostFeedback ghost = m_GhostPool.Get();
        ghost.TransformComponent.position = pos;
        ghost.Popup();
    }
}
