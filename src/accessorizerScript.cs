/*
 * Grants random accessories to two players and shows each win as text. Start finds the two
 * launcher objects by name and wraps each one's launcherScript in a Guy. AddAccessory routes a win
 * to one Guy, whose Accessorize picks an accessory by weighted chance and bumps that counter. It
 * then asks the shared accessorizerScript to display a message and starts the matching coroutine
 * on its own launcher.
 */
using UnityEngine;

/// <summary>
/// Per-player accessory counters, which both record what was won and set the odds of the next pick,
/// plus the two components it reports to; both are cast to their script types on every win.
/// </summary>
[System.Serializable]
public class Guy
{
    public int hats;
    public int glasses;
    public int watches;
    public int tans;
    public int hair;
    public int chains;

    public Component launcher;
    public Component theAccessorizer;

    public Guy(Component l, Component a)
    {
        launcher = l;
        theAccessorizer = a;
    }

    public virtual void Accessorize()
    {
        // Probabilities of accessories are weighted by
        // current probabilities of losing them
        float hatProb;
        float glasProb;
        float watchProb;
        float tanProb;
        float hairProb;
        float chainProb;
        
        // Weights shrink as counts grow: hats give 20, 10 and 6.67 for 0, 1 and 2 hats and never
        // reach zero, so the total passed to Random.Range is always positive.
        hatProb = 20.0f / (hats + 1);
        glasProb = 12.0f / (glasses + 1);
        if(watches < 6)
            watchProb = 4.0f / (watches + 1);
        else
            watchProb = 0;
        if(tans < 2)
            tanProb = 4;
        else
            tanProb = 0;
        // Hair has a flat weight of 30 before the first colour and 15 after it, and is no longer
        // offered once hair reaches 4.
        if(hair == 0)
            hairProb = 30;
        else if(hair < 4)
            hairProb = 15.0f;
        else
            hairProb = 0;
        if(chains < 3)
            chainProb = 10.0f / (chains + 1);
        else
            chainProb = 0;

        // With every counter at zero the weights are 20, 12, 4, 4, 30 and 10, a total of 80. Rng
        // up to 20 gives a hat, up to 32 shades, up to 36 a watch, up to 40 a tan, up to 50 a
        // chain, and above 50 hair; chain is tested before hair, so hair takes the top of the
        // range.
        float rng = Random.Range (0f, hatProb + glasProb + watchProb + tanProb + hairProb + chainProb);
        
        if (rng <= hatProb)
        {
            hats += 1;
            if(hats == 1)
                ((accessorizerScript)theAccessorizer).DisplayMessage("a hat!");
            else
                ((accessorizerScript)theAccessorizer).DisplayMessage("another hat!");
            ((launcherScript)launcher).StartCoroutine(((launcherScript)launcher).AddHat());
        }
        else if (rng <= hatProb + glasProb)
        {
            glasses += 1;
            if(glasses == 1)
                ((accessorizerScript)theAccessorizer).DisplayMessage("cool new shades!");
            else
                ((accessorizerScript)theAccessorizer).DisplayMessage("another pair of shades!");
            ((launcherScript)launcher).StartCoroutine(((launcherScript)launcher).AddGlasses());
        }
        else if (rng <= hatProb + glasProb + watchProb)
        {
            watches += 1;
            if(watches == 1)
                ((accessorizerScript)theAccessorizer).DisplayMessage("a watch!");
            else
                ((accessorizerScript)theAccessorizer).DisplayMessage("another watch!");
            ((launcherScript)launcher).StartCoroutine(((launcherScript)launcher).AddWatch());
        }
        else if (rng <= hatProb + glasProb + watchProb + tanProb)
        {
            tans += 1;
            if(tans == 1)
                ((accessorizerScript)theAccessorizer).DisplayMessage("a sexy spray tan!");
            else
                ((accessorizerScript)theAccessorizer).DisplayMessage("more spray tan!");
            ((launcherScript)launcher).StartCoroutine(((launcherScript)launcher).AddTan());
        }
        else if (rng <= hatProb + glasProb + watchProb + tanProb + chainProb)
        {
            chains += 1;
            if(chains == 1)
                ((accessorizerScript)theAccessorizer).DisplayMessage("an icy chain!");
            else
                ((accessorizerScript)theAccessorizer).DisplayMessage("another chain!");
            ((launcherScript)launcher).StartCoroutine(((launcherScript)launcher).AddChain());
        }
        else
        {
            // Hair is the fallback; when its weight is 0 the range ends exactly at the chain
            // threshold, so this branch is not reached.
            hair += 1;
            if(hair == 1)
                ((accessorizerScript)theAccessorizer).DisplayMessage("hair!");
            else if(hair == 4)
                ((accessorizerScript)theAccessorizer).DisplayMessage("hair of the future!");
            else
                ((accessorizerScript)theAccessorizer).DisplayMessage("a fresh new hair color!");
            ((launcherScript)launcher).StartCoroutine(((launcherScript)launcher).AddHair());
        }
    }
}

[System.Serializable]
public class accessorizerScript : MonoBehaviour
{
    public Guy P1;
    public Guy P2;

    public TextMesh whatYouWon;
    public Component[] txtm;

    public virtual void Start ()
    {
        // Both objects must exist under these exact names; if either is missing, the GetComponent
        // call below throws NullReferenceException.
        GameObject L1 = GameObject.Find ("Launcher1");
        GameObject L2 = GameObject.Find ("Launcher2");

        P1 = new Guy(L1.GetComponent("launcherScript"), this);
        P2 = new Guy(L2.GetComponent("launcherScript"), this);

        // Unity's GetComponentsInChildren also returns whatYouWon's own TextMesh, so
        // DisplayMessage updates every copy of the text.
        txtm = whatYouWon.GetComponentsInChildren(typeof(TextMesh));
    }

    public virtual void AddAccessory (bool isP1)
    {
        if (isP1)
            P1.Accessorize ();
        else
            P2.Accessorize ();
    }

    public void DisplayMessage (string msg)
    {
        whatYouWon.text = msg;
        foreach (TextMesh textMesh in txtm)
            textMesh.text = msg;
    }
}
