/*
 * Each time the object is enabled, the animation named "animation" on the child Spine skeleton is
 * played once on track 0.
 */
using Spine.Unity;
using UnityEngine;

public class AnimationEnable : MonoBehaviour
{
    private SkeletonGraphic skeletonGraphic;

    // Use this for initialization
    void Start()
    {
        skeletonGraphic = transform.GetComponentInChildren<SkeletonGraphic>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // OnEnable can run before Start, so the child is looked up here if it is still unset.
        if (skeletonGraphic == null)
            skeletonGraphic = transform.GetComponentInChildren<SkeletonGraphic>();

        skeletonGraphic.AnimationState.SetAnimation(0, "animation", false);
    }
}
