/*
 * Moves an object back and forth along x, y or both, in one of two modes. Line mode travels at
 * constant velocity and reverses past a limit measured from an end point. The other mode follows
 * the cosine of an angle that advances by speed degrees per second, giving a smooth swing around a
 * centre. Init must run before Update, since it caches the transform and derives every position
 * from the current one. The component starts disabled, and sleepTime delays motion further.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Line mover")]
public class LineMover : MonoBehaviour 
{
    static private readonly float toRadians = (Mathf.PI / 180f);
    public enum DirectMove
    {
        horizontal,
        vertical,
        both
    }

    public DirectMove direct = DirectMove.horizontal;
    public float speed = 0;
    public float dystans = 0;
    public float sleepTime = 0;
    public bool lineMove = false;

    /// <summary>
    /// Centre of the swing; in line mode, a point dystans away along the axis.
    /// </summary>
    private Vector3 firstPosition;
    private Vector3 startPosition;
    private float alfa;
    private Vector3 currentSpeed;

    //Line moves
    private Vector3 lineMoveSpeed;
    private Transform tForm;
    /// <summary>
    /// Line-mode end point half of dystans from the start; reversal distances are measured from it.
    /// </summary>
    private Vector3 lineStartPos;
    /// <summary>
    /// Half of dystans for one axis, or about 0.71 dystans when both axes move.
    /// </summary>
    private float lineDystans;

    public Vector3 GetCurrentSpeed()
    {
        return currentSpeed;
    }

    public void PauseGame()
    {
        enabled = false;
    }

    public void UnPauseGame()
    {
        enabled = true;
    }
	public void Awake () {
        enabled = false;
	}
    public void Init () {
        tForm = transform;
        startPosition = tForm.position;
        firstPosition = tForm.position;
        lineStartPos = tForm.position;

        if (lineMove)
        {
            // The distance divided by speed is used as the velocity for line moves.
            float lineSpeed = dystans / speed;
            if(direct == LineMover.DirectMove.vertical)
            {
                lineMoveSpeed = new Vector3(0, lineSpeed, 0);
            }
            else if(direct == LineMover.DirectMove.horizontal)
            {
                lineMoveSpeed = new Vector3(lineSpeed, 0, 0);
            }
            else
            {
                lineMoveSpeed = new Vector3(lineSpeed, lineSpeed, 0);
            }
            
            float timeDir = (speed > 0) ? 0.5f : -0.5f;
            // For example dystans 4 with positive speed shifts the end point 2 units forward;
            // negative speed shifts it 2 units back.
            float oxzMove = dystans * timeDir;

            lineStartPos.x += (direct == DirectMove.horizontal || direct == DirectMove.both) ? oxzMove : 0;
            lineStartPos.y += (direct == DirectMove.vertical || direct == DirectMove.both) ? oxzMove : 0;

            lineDystans = (startPosition - lineStartPos).magnitude;
        }
        else
        {
            // For the swing, dystans becomes the amplitude, half the full travel, and a positive
            // speed starts the angle at 180.
            if (speed > 0)
            {
                alfa += 180f;
            }
            dystans *= 0.5f;
        }
        
        float dir = (speed > 0) ? 1f : -1f;
        float oxz = dystans * dir;

        // The centre sits one amplitude toward the speed's sign, so the object starts where it was
        // placed: cos(180) = -1 for positive speed and cos(0) = 1 for negative.
        firstPosition.x += (direct == DirectMove.horizontal || direct == DirectMove.both) ? oxz : 0;
        firstPosition.y += (direct == DirectMove.vertical || direct == DirectMove.both) ? oxz : 0;
	}

    public void Update () 
    {
        if(sleepTime > 0)
        {
            sleepTime -= Time.deltaTime;
            return;
        }

        if(lineMove)
        {
            float lastDist = (tForm.position - lineStartPos).magnitude;
            // Translate works in local space, so a rotated object travels along its own axes.
            tForm.Translate(lineMoveSpeed * Time.deltaTime);
            float dist = (tForm.position - lineStartPos).magnitude;
            // Reverses only while moving away, so an object still outside after the turn goes on back.
            if( dist >= lineDystans && dist > lastDist)
            {
                lineMoveSpeed = lineMoveSpeed * -1f;
            }
        }
        else
        {
            // For example amplitude 2 at 90 degrees gives an offset of 0, and at 180 gives -2.
            float x = Mathf.Cos(toRadians * this.alfa) * this.dystans;
            Vector3 vPosition = new Vector3(
                (direct == DirectMove.horizontal || direct == DirectMove.both) ? x : 0, 
                (direct == DirectMove.vertical || direct == DirectMove.both) ? x : 0, 0);

            Vector3 newPosition = firstPosition + vPosition;

            // Stores the offset from the centre rather than a per-second rate; GetCurrentSpeed
            // returns it.
            this.currentSpeed = vPosition;
            transform.position = newPosition;
            this.alfa += this.speed * Time.deltaTime;

            // Keeps the angle between -360 and 360 without changing its cosine.
            if (this.alfa > 360f)
            {
                this.alfa -= 360f;
            }
            else if (this.alfa < -360f)
            {
                this.alfa += 360f;
            }
        }
	}
}
