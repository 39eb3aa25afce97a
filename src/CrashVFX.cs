/*
 * Shows a crash graphic on the UI canvas over a world point. The first call loads the prefab from
 * Resources and builds a pool of 10. Each element picks a random sprite and plays "intro", then
 * returns itself to the pool when the animation finishes.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class CrashVFX : MonoBehaviour
{
    private const string ANIM_INTRO = "intro";
    [SerializeField]
    private Sprite[] m_randomSprite;

    [SerializeField]
    private Image m_image;

    [SerializeField]
    private UIAnimator m_animator;

    private static CrashVFX s_model;

    private static Pool s_pool;

    public static void InstantiateIn(Vector3 worldPosition)
    {
        if (s_model == null)
        {
            s_model = Resources.Load<CrashVFX>("Prefabs/CrashVFX");
            s_pool = new Pool(true, s_model, 10, GameManager.Instance.Canvas.transform);
        }
        var element = s_pool.GetElement<CrashVFX>();

        element.transform.localPosition = CanvasPositioningExtensions.WorldToCanvasPosition(GameManager.Instance.Canvas, worldPosition);
        
        element.Init();
    }

    public void Init()
    {
        m_image.sprite = m_randomSprite[Random.Range(0, m_randomSprite.Length)];
        m_animator.PlayAnimation(ANIM_INTRO, ()=> { s_pool.ReturnElement(this); });
    }
}
