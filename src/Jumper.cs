/*
 * A bounce pad. When an unparented character touches it with a contact normal within 50 degrees of
 * the pad's own down, it launches the character through DisconnectToJumper, shows the streak, and
 * plays the pad's animation and sound. Vertical pads throw upward at 16.3 with 7.4 sideways in the
 * walking direction. Horizontal pads throw sideways at 13.5 with a lift of 16.3 * 0.1 = 1.63.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Scripts/Jumper")]
public class Jumper : MonoBehaviour {
    public AudioClip sound;
    static public readonly float jumpSpeed = 16.3f;
    static public readonly float horizontalSpeedV = 7.4f;
    static public readonly float horizontalSpeedH = 13.5f;

    public enum Direction
    {
        horizontal,
        vertical
    }

    public Direction direction = Direction.vertical;

    public void PlaySound()
    {
        if (!audio.enabled)
        {
            return;
        }

        audio.loop = false;
        audio.clip = sound;
        audio.Play();
    }

    /// <summary>
    /// For example a 30 degree angle counts as a jump and 60 does not; GuyMove asks with the
    /// negated normal of the same contact.
    /// </summary>
    public bool IsJumped(ContactPoint cPoint, Vector3 normal)
    {
        Vector3 down = transform.rotation * Vector3.down;

        float angle = Mathf.Abs(Vector3.Angle(down, normal));
        if(angle > 50)
        {
            return false;
        }

        return true;
    }

    private void Awake ()
    {
        gameObject.tag = Tags.jumper;
    }

    private void Start ()
    {
        if (sound == null)
        {
            sound = Resources.Load("jumper") as AudioClip;
        }

        // Added here with playOnAwake off, so it sounds only from PlaySound.
        gameObject.AddComponent(typeof(AudioSource));
        audio.playOnAwake = false;

        ButtonSound.CheckAudio(gameObject);
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.collider.tag == Tags.guy && c.gameObject.transform.parent == null)
        {
            if(!IsJumped(c.contacts[0], c.contacts[0].normal))
            {
                return;
            }

            GameObject guy = c.collider.gameObject;
            
            Vector3 newSpeed = Vector3.zero;

            if (direction == Direction.vertical)
            {
                float guyDirection = (int)guy.GetComponent<GuyMove>().walkDirection;
                newSpeed = new Vector3(horizontalSpeedV * ((guyDirection < 0) ? -1f : 1f), jumpSpeed);
            }
            else
            {
                // The sign of the relative velocity's x picks the side: negative sends the
                // character right, positive sends it left.
                Vector3 v = c.relativeVelocity.normalized;

                newSpeed = new Vector3(horizontalSpeedH * ((v.x < 0) ? 1f : -1f), jumpSpeed * 0.1f);
            }

            guy.SendMessage("DisconnectToJumper", newSpeed);
            guy.SendMessage("ShowStreak", SendMessageOptions.DontRequireReceiver);
            SendMessage("Jumped", SendMessageOptions.DontRequireReceiver);
            animation.Play();
            PlaySound();
        }
    }
}
