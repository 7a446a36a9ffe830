/*
 * Holds the character idle until the level begins. Gravity stays off until Start, which adds an
 * AudioSource, hands GuyHit the hero renderer and the next level name, and subscribes to the
 * fade's stop event. After that event and a further three seconds, LateUpdate adds the movement
 * components, passes on the inspector walk direction and removes this component.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Starter")]
public class GuyStarter : MonoBehaviour {
    static public readonly string resourceGuiSkin = "Assets/GUI/JeeSkin.guiskin";
    static public readonly string resourceMeshRenderer = "hero";
    static public readonly string resourceTextureLive = "Assets/GUI/gfx_ui/g_life.psd";
    static public readonly string resourceTextureDot = "Assets/GUI/gfx_ui/g_square.psd";
    static public readonly string resourceTextureScrew = "Assets/GUI/gfx_ui/g_screw.psd";

    public string nextLevelName;
    public AudioClip au1;
    public AudioClip au2;
    public GuyMove.GuyWalkDirection walkDirection = GuyMove.GuyWalkDirection.right;
    private bool stoped = true;
    private float waitTime = 3f;

    private void Awake()
    {
        rigidbody.useGravity = false;
    }

    private void Start()
    {
        GameObject guy = gameObject;
        guy.AddComponent<AudioSource>();
        GuyHit guyHit = GetComponent<GuyHit>();
        // Expects the first child to hold a child named by resourceMeshRenderer; if it does not,
        // this throws.
        guyHit.meshRenderer = guy.transform.GetChild(0).FindChild(resourceMeshRenderer).renderer;
        guyHit.nextLevelName = nextLevelName;
        Fade fade = GameObject.FindWithTag(Tags.fade).GetComponent<Fade>();
        fade.eventStop += delegate(Fade f)
        {
            stoped = false;
        };
        rigidbody.useGravity = true;
    }

    private void LateUpdate()
    {
        if (stoped)
        {
            return;
        }

        if (waitTime > 0f)
        {
            waitTime -= Time.deltaTime;
            return;
        }

        // Disabled first so the setup runs only once, even though the Destroy in AddScripts takes
        // effect at the end of the frame.
        enabled = false;
        AddScripts();
    }

    private void AddScripts()
    {
        GameObject guy = gameObject;
        guy.AddComponent(typeof(GuyAnim));
        guy.AddComponent(typeof(GuyJumper));
        guy.AddComponent(typeof(GuyBubleRotate));
        GuyMove move = (GuyMove)guy.AddComponent(typeof(GuyMove));
        move.walkDirection = walkDirection;
        guy.AddComponent(typeof(GuyRotUp));
        Object.Destroy(this);
    }
}
