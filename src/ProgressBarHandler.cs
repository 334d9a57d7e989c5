public class ProgressBarHandler : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Level 50 or above forces a full bar and the MAX label.
    /// </summary>
    public static void updateProgressBarLength(UnityEngine.GameObject progressBar, int exp, int maxExp, int lvl)
    {
        /*bars come in different lengths, depending on the max xp a prestige level can reach*/

        UnityEngine.Vector3 barPos = new UnityEngine.Vector3(0.0f, 0.0f, -0.05f);
        float maxLen = 2.0f;
        float height = .3f;
        // Fill is exp/maxExp of maxLen; exp=30, maxExp=60 gives 1.0. maxExp of zero yields
        // infinity or NaN below level 50.
        float length = (float)exp / maxExp * maxLen;
        if(lvl>=50){length=maxLen; /*Max level is always maxLen (2.0f)*/}

        progressBar.transform.FindChild("bar").transform.localScale = new UnityEngine.Vector3(length, height, 1);
        // Shifting by -1 + length/2 keeps the left edge fixed at x = -1 (half of maxLen), so the
        // bar grows rightward; e.g. length 0.5 centers at -0.75.
        progressBar.transform.FindChild("bar").transform.localPosition = barPos + new UnityEngine.Vector3(-1 + length / 2, 0, 0);

        string txt = exp + "/" + maxExp;

        /*at max level, show MAX instead of the XP values*/
        if (lvl>=50) {txt = "MAX";}

        /*show XP text in bar*/
        TextHandler.addText(progressBar.transform.FindChild("text").gameObject, txt, 1);
    }
}
