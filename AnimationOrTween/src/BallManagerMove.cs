/*
 * Controls the ball through a round. It picks a sprite from the user mode, freezes it and resets
 * its position on STARTING, and turns physics on one second after STARTED. Touching a layer-10
 * trigger kicks it upward with a speed chosen by how close its bottom is to that collider's top.
 * Hitting a layer-12 collider while STARTED moves the game to ENDING. One second later, _Restart
 * sets ENDED, which the default branch handles by keeping the body kinematic.
 */
using System;
using UnityEngine;

public class BallManagerMove : MonoBehaviour
{
    /// <summary>
    /// Each array holds a [min, max] upward speed; closer contacts get the faster range.
    /// </summary>
    private float[] _niceVel = new float[] { 13f, 16f };
    private float[] _goodVel = new float[] { 10f, 12.9f };
    private float[] _badVel = new float[] { 8f, 9.9f };

    /// <summary>
    /// This latch allows one kick per contact. Update clears it once vertical speed is within ±0.5,
    /// near the top of the arc or at rest.
    /// </summary>
    private bool _ballTriggered = false;
    private Vector3 _origPos = new Vector3();

    public Sprite[] balls;
    public Sprite zombie;
    public Sprite alien;

    public static event Action OnBallKicked;

    private void Awake()
    {
        GameManager.OnStatusChange += HandleOnStatusChange;
        User.OnModeChange += HandleOnModeChange;

        rigidbody2D.isKinematic = true;
        // The position is captured once before any movement and restored on every STARTING.
        _origPos = transform.localPosition;
    }

    private void OnDestroy()
    {
        GameManager.OnStatusChange -= HandleOnStatusChange;
        User.OnModeChange -= HandleOnModeChange;
    }

    private void HandleOnModeChange(User.UserMode mode)
    {
        if (mode == User.UserMode.ZOMBIE)
        {
            GetComponent<SpriteRenderer>().sprite = zombie;
        }
        else if (mode == User.UserMode.ALIEN)
        {
            GetComponent<SpriteRenderer>().sprite = alien;
        }
        else
        {
            // The int overload of Random.Range excludes its max, so any index of balls can be
            // chosen; an empty array would throw.
            GetComponent<SpriteRenderer>().sprite = balls[UnityEngine.Random.Range(0, balls.Length)];
        }
    }

    private void HandleOnStatusChange(GameManager.GameStates state, GameManager.GameStates from)
    {
        switch (state)
        {
            case GameManager.GameStates.STARTING:

                if (User.Mode == User.UserMode.ZOMBIE)
                {
                    GetComponent<SpriteRenderer>().sprite = zombie;
                }
                else if (User.Mode == User.UserMode.ALIEN)
                {
                    GetComponent<SpriteRenderer>().sprite = alien;
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = balls[UnityEngine.Random.Range(0, balls.Length)];
                }

                // The body is made kinematic before repositioning so physics does not move it
                // during the reset.
                rigidbody2D.isKinematic = true;
                transform.localPosition = _origPos;
                break;

            case GameManager.GameStates.STARTED:

                // Gravity only starts acting one second after STARTED.
                Utils.CallDelayCoroutine(() =>
                {
                    rigidbody2D.isKinematic = false;
                }, 1f);

                break;

            case GameManager.GameStates.ENDING:
                Utils.CallDelayCoroutine(() =>
                {
                    _Restart();
                }, 1f);

                break;

            default:

                rigidbody2D.isKinematic = true;
            
                break;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (rigidbody2D.velocity.y <= 0.5f && rigidbody2D.velocity.y >= -0.5f)
        {
            _ballTriggered = false;
        }
    }
        
    private void _BallKicked(float dist, float margin)
    {
        // This starting value is always replaced by one of the branches below.
        float velY = -1f * rigidbody2D.velocity.y;

        // margin is the scaled height of the collider. With a margin of 2, a dist under 0.6 is
        // nice, under 1.2 is good, and anything else is bad.
        if (dist < margin * 0.3f)
        {
            velY = UnityEngine.Random.Range(_niceVel[0], _niceVel[1]);
        }
        else if (dist < margin * 0.6f)
        {
            velY = UnityEngine.Random.Range(_goodVel[0], _goodVel[1]);
        }
        else
        {
            velY = UnityEngine.Random.Range(_badVel[0], _badVel[1]);
        }
            
        rigidbody2D.velocity = new Vector2(0f, velY);
        // The int overload gives a random torque from -5 to 5.
        rigidbody2D.AddTorque(UnityEngine.Random.Range(-5, 6));

        // Both the sound and the event fire only when the event has subscribers.
        if (OnBallKicked != null)
        {
            SoundManager.playFX(soundFX.kicked_ball);
            OnBallKicked();
        }
    }

    private void _Restart()
    {
        rigidbody2D.isKinematic = true;
        GameManager.ChangeStatus(GameManager.GameStates.ENDED);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        if (GameManager.Status == GameManager.GameStates.STARTED)
        {
            // The switch to ENDING happens first, so further layer-12 hits fail the STARTED check
            // and cannot end the round twice.
            if (c.gameObject.layer == 12)
            {
                GameManager.ChangeStatus(GameManager.GameStates.ENDING);
                SoundManager.playFX(soundFX.nokicked_ball);

                Handheld.Vibrate();

                bool record = User.IsRecord();
                if (record)
                {
                    SoundManager.playFX(soundFX.applause);
                }
                else
                {
                    SoundManager.playFX(soundFX.bu);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.layer == 10)
        {
            if (!_ballTriggered)
            {
                _ballTriggered = true;

                BoxCollider2D bridge = c.gameObject.collider2D as BoxCollider2D;
                CircleCollider2D ball = this.collider2D as CircleCollider2D;

                // Adds the scaled collider offset to the local position. For example, a bridge at
                // y 0 with center 0, size 1 and scale 2 has its top at 1.
                float bridgeTop = bridge.gameObject.transform.localPosition.y + (bridge.center.y + bridge.size.y / 2f) * bridge.gameObject.transform.localScale.y;
                float ballBottom = transform.localPosition.y + (ball.center.y - ball.radius) * transform.localScale.y;
                float bridgeDist = Mathf.Abs(ballBottom - bridgeTop);

                _BallKicked(bridgeDist, bridge.size.y * bridge.gameObject.transform.localScale.y);
            }
        }
    }
}
