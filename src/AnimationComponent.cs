/*
 * Drives a child Animator's Direction and Speed parameters from movement input, showing sideways
 * facing by mirroring the animator transform's x scale. The mirror state lives only in that scale,
 * so SetFacing compares each new direction with the last stored one to decide whether to flip.
 */
using UnityEngine;

public class AnimationComponent : MonoBehaviour
{
    public enum FacingDirection
    {
        Front,
        Side,
        Back
    }

    private const string PARAM_DIRECTION = "Direction";
    private const string PARAM_SPEED = "Speed";

    private Animator m_Animator;
    private Transform m_AnimatorTransform;
    private Vector2 m_FacingDir;

    private void Awake() {
        m_Animator = GetComponentInChildren<Animator>();
        m_AnimatorTransform = m_Animator.transform;
    }

    public void SetFacing(Vector2 dir) {
        // Without this early exit, a repeated sideways direction would reach the final else branch
        // and flip the sprite again on every call.
        if(dir == m_FacingDir) {
            return;
        }

        if(dir.x == 0) {
            // Front and back facings must be unmirrored, so a leftover negative scale is undone.
            if(m_AnimatorTransform.localScale.x < 0) {
                Flip();
            }

            if(dir.y > 0) {
                m_Animator.SetFloat(PARAM_DIRECTION, (float)FacingDirection.Back);
            } else {
                m_Animator.SetFloat(PARAM_DIRECTION, (float)FacingDirection.Front);
            }
        } else {
            // Coming from a vertical or zero direction, the scale is positive here, so it flips
            // only when the new direction points left.
            if (m_FacingDir.x == 0) {
                m_Animator.SetFloat(PARAM_DIRECTION, (float)FacingDirection.Side);
                
                if(dir.x < 0) {
                    Flip();
                }
            } else {
                // Already sideways and the direction changed, so the mirroring is toggled.
                Flip();
            }
        }

        m_FacingDir = dir;
    }

    public void SetSpeed(float speed) {
        m_Animator.SetFloat(PARAM_SPEED, speed);
    }

    private void Flip() {
        Vector3 localScale = m_AnimatorTransform.localScale;
        localScale.x *= -1f;
        m_AnimatorTransform.localScale = localScale;
    }
}
