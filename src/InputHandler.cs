/*
 * Each frame, reads every player's axes and buttons and forwards movement, interact and grab to
 * the matching PlayerController. It also runs two coroutine minigames, stick rotation and button
 * mashing, that call a callback when they finish. Update stays disabled until a non-empty player
 * array is set, and game over disables it again. Each player index needs an entry in the Controls
 * name arrays.
 */
using System.Collections;
using UnityEngine;
using WeldaVik.Utility;

public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// A full turn is split into 10 sectors of 2π/10 ≈ 0.628 radians each.
    /// </summary>
    private const int STICK_ROTATION_STEPS = 10;

    [SerializeField]
    private PlayerController[] m_Players;

    private float m_Horizontal, m_Vertical;

    private void Awake() {
        // Disabled without players so that Update never indexes a null or empty array.
        enabled = m_Players != null && m_Players.Length > 0;
        ServiceLocator.Provide(this);
    }

    private void OnEnable() {
        EventManager.StartListening(EventID.GameOver, OnGameOver);
    }

    private void OnDisable() {
        EventManager.StopListening(EventID.GameOver, OnGameOver);
    }

    private void OnGameOver() {
        // Only Update stops; coroutines already running continue, because disabling a component
        // does not halt them.
        enabled = false;
    }

    public void SetPlayers(PlayerController[] inPlayers) {
        m_Players = inPlayers;
        enabled = m_Players != null && m_Players.Length > 0;
    }

    public void RequireStickRotation(int playerIndex, Callback completionHandler) {
        StartCoroutine(StickRotationSampling(playerIndex, completionHandler));
    }

    public void RequireButtonMash(int playerIndex, int targetHits, float depleteDelay, Callback completionHandler) {
        // Mashing uses the player's interact button.
        StartCoroutine(ButtonMash(Controls.CONTROL_INTERACT[playerIndex], targetHits, depleteDelay, completionHandler));
    }

    private void Update() {
        for(int i = 0; i < m_Players.Length; i++) {
            m_Horizontal = Input.GetAxis(Controls.CONTROL_HORIZONTAL[i]);
            m_Vertical = Input.GetAxis(Controls.CONTROL_VERTICAL[i]);

            m_Players[i].SetVelocity(new Vector2(m_Horizontal, m_Vertical));

            if(Input.GetButtonDown(Controls.CONTROL_INTERACT[i])) {
                m_Players[i].Interact();
            }

            if(Input.GetButtonDown(Controls.CONTROL_GRAB[i])) {
                m_Players[i].Grab();
            }
        }
    }

    private IEnumerator StickRotationSampling(int playerIndex, Callback completionHandler) {
        float startAngle = 0f, currentAngle, radiansMoved = 0f, lastAngleRad = 0f;
        int currentThreshold = 0;
        const float step = (Mathf.PI * 2) / STICK_ROTATION_STEPS;

        // Waits until the stick reads exactly ±1 on either axis, which counts as full deflection;
        // it also exits if play mode ends.
        while(!(Input.GetAxis(Controls.ROTATION_X[playerIndex]) == 1 || Input.GetAxis(Controls.ROTATION_X[playerIndex]) == -1 ||
                Input.GetAxis(Controls.ROTATION_Y[playerIndex]) == 1 || Input.GetAxis(Controls.ROTATION_Y[playerIndex]) == -1)) {
            if(!Application.isPlaying) {
                break;
            }

            yield return null;
        }

        if(Application.isPlaying) {
            // Atan2 takes y first, so this is the stick's angle from the positive x axis.
            StdAtan(Input.GetAxis(Controls.ROTATION_Y[playerIndex]), Input.GetAxis(Controls.ROTATION_X[playerIndex]), out startAngle);
            lastAngleRad = startAngle;
        }

        while(currentThreshold < STICK_ROTATION_STEPS) {
            // Samples are taken only at full deflection, so partial tilts are ignored.
            if(Input.GetAxis(Controls.ROTATION_X[playerIndex]) == 1 || Input.GetAxis(Controls.ROTATION_X[playerIndex]) == -1 ||
                Input.GetAxis(Controls.ROTATION_Y[playerIndex]) == 1 || Input.GetAxis(Controls.ROTATION_Y[playerIndex]) == -1) {
                StdAtan(Input.GetAxis(Controls.ROTATION_Y[playerIndex]), Input.GetAxis(Controls.ROTATION_X[playerIndex]), out currentAngle);
                // The counterclockwise offset from the start, in (0, 2π]. Start 0.5 with current 0.2
                // gives 2π − 0.3 ≈ 5.98.
                radiansMoved = Mathf.Max(0.0f, Mathf.Abs(startAngle - (currentAngle <= startAngle ? currentAngle + Mathf.PI * 2 : currentAngle)));

                // A sample counts only if the shorter way from the previous offset to this one is
                // increasing and it falls strictly inside the next sector; after 2 sectors it
                // needs 1.257 < offset < 1.885, so sectors are passed in order.
                if(!IsClockwise(lastAngleRad, radiansMoved) && currentThreshold * step < radiansMoved && radiansMoved < (currentThreshold + 1) * step) currentThreshold++;

                Debug.Log($"Valid: {!IsClockwise(lastAngleRad, radiansMoved)} | Current is: {currentThreshold} | Rotation is: {radiansMoved * Mathf.Rad2Deg}");
                // Stores the offset so that the next sample's direction is judged against it.
                lastAngleRad = radiansMoved;
            }

            yield return null;
        }

        // Invokes every delegate combined into the callback, in the order they were added.
        completionHandler?.Invoke();
    }

    private IEnumerator ButtonMash(string button, int targetHits, float depleteDelay, Callback completionHandler) {
        int hits = 0;
        // Every depleteDelay seconds one hit is taken away. With a delay of 0.5 s, a player must
        // press more than twice a second for the count to climb toward targetHits.
        float lastDeplete = Time.time;

        while(hits < targetHits) {
            string s = "";
            // GetButtonDown is true only on the frame the button is pressed, so holding it adds
            // one hit.
            if(Input.GetButtonDown(button)) hits++;

            if(Time.time - lastDeplete >= depleteDelay) {
                hits--;
                lastDeplete = Time.time;
                s = " | DEPLETED!";
            }

            s = $"Hits: {hits}" + s;
            Debug.Log(s);

            yield return null;
        }

        completionHandler?.Invoke();
    }

    private void StdAtan(float y, float x, out float angle) {
        angle = Mathf.Atan2(y, x);
        // Maps Atan2's (−π, π] range to [0, 2π); for example y = −1, x = 0 gives −π/2, which
        // becomes 3π/2.
        if(angle < 0) angle += Mathf.PI * 2;
    }

    /// <summary>
    /// Measures both ways round from `from` to `to`, and returns true when the decreasing way is no
    /// longer than the increasing way. For example, from 1.0 to 1.2 the increasing way is 0.2 and
    /// the other about 6.08, so it returns false.
    /// </summary>
    private bool IsClockwise(float from, float to) {
        float ccw = 0f, cw = 0f;

        if(from <= to) {
            cw = to - from;
            ccw = from + (Mathf.PI * 2) - to;
        } else {
            cw = (Mathf.PI * 2) - from + to;
            ccw = from - to;
        }

        return ccw <= cw;
    }
}
