/*
 * Keeps the camera centered between two player transforms and eases its orthographic size toward a
 * fit, clamped to the serialized bounds. The targets are filled in when the PlayersInstantiated
 * event is raised.
 */
using UnityEngine;
using WeldaVik.Utility;

public class CameraController : MonoBehaviour
{
    Transform[] m_Targets = new Transform[2];

    Camera m_Camera;
    Vector3 m_LookPoint;
    float m_Distance;

    [SerializeField]
    float m_MinSize;

    [SerializeField]
    float m_MaxSize;

    void OnEnable() {
        EventManager.StartListening<PlayerController[]>(EventID.PlayersInstantiated, SetTargets);
    }

    void OnDisable() {
        EventManager.StopListening<PlayerController[]>(EventID.PlayersInstantiated, SetTargets);
    }

    void Awake() {
        m_Camera = GetComponent<Camera>();
    }

    void Update() {
        m_LookPoint = Vector3.Lerp(m_Targets[0].position, m_Targets[1].position, 0.5f);
        // Keeps the camera's own depth so the midpoint does not move it onto the players' plane.
        m_LookPoint.z = m_Camera.transform.position.z;
        m_Camera.transform.position = m_LookPoint;

        m_Distance = Vector3.Distance(m_Targets[0].position, m_Targets[1].position);
        // Grows by 0.05 a frame while distance exceeds twice the size and shrinks while it is
        // below the size; for example with size 5, distance 12 grows it to 5.05 and distance 7
        // leaves it unchanged.
        if(m_Distance > m_Camera.orthographicSize * 2) {
            m_Camera.orthographicSize = Mathf.Min(m_Camera.orthographicSize + 0.05f, m_MaxSize);
        } else if(m_Distance < m_Camera.orthographicSize) {
            m_Camera.orthographicSize = Mathf.Max(m_Camera.orthographicSize - 0.05f, m_MinSize);
        }
    }

    private void SetTargets(PlayerController[] inPlayers) {
        for(int i = 0; i < m_Targets.Length; i++) {
            // Only the first two players are used, so the array must hold at least two.
            m_Targets[i] = inPlayers[i].TransformComponent;
        }
    }
}
