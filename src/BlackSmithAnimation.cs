using UnityEngine;

public class BlackSmithAnimation : MonoBehaviour
{
    Animator anim; 

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void TriggerHammeringAnimation(int hammeringAnimNum)
    {
        // Builds the trigger name from the number, so 2 fires "HammerTime2"; the Animator needs a
        // matching trigger.
        anim.SetTrigger("HammerTime" + hammeringAnimNum);
    }
}
