/*
 * Shows the reward popup and the flying-icon effects for collected resources. setDate darkens the
 * overlay, opens MarketControl's p_getres panel and runs doAction, which reveals each reward icon
 * with a counting tween, sends copies of an effect along random Bezier curves to that resource's
 * target in tr_item, refreshes the market UI and fades the popup out. getBoxRewards first plays
 * the chest's Spine open animation and calls setDate when its open event fires. createRes launches
 * the same flying effect from any position without the popup.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GetResControl : MonoBehaviour {
    public static GetResControl instance;
    /// <summary>
    /// i_item, t_item, tr_item and eff_ are parallel: a resource index selects its popup icon,
    /// count text, flight target and effect prefab.
    /// </summary>
    public GameObject[] i_item;
    public Text[] t_item;
    public Transform[] tr_item;
    public GameObject[] eff_;

    /// <summary>
    /// Each entry is {resource index, amount}, with an optional third value giving how many effect
    /// copies to fly.
    /// </summary>
    private int[][] datas;
    public Image cg;
    //bezier
    public Bezier myBezier;
    //宝箱
    public SkeletonGraphic spine_box;
    public GameObject eff_boxOpen;

    void Awake(){
        instance = this;
    }

	// Use this for initialization
    void Start () {
        spine_box.gameObject.SetActive(false);
        for (int i = 0; i < i_item.Length; i++)
        {
            i_item[i].SetActive(false);
        }
	}

    public void setDate(int[][] data)
    {
        cg.color = new Color(0, 0, 0, 170f / 255f);
        MarketControl.instance.p_getres.SetActive(true);
        datas = data;
        // StartCoroutine returns at doAction's first yield, the end-of-frame wait, so the loop
        // below hides every icon before doAction starts revealing them.
        StartCoroutine(doAction());
        for (int i = 0; i < i_item.Length; i++)
        {
            i_item[i].SetActive(false);
        }
    }

    IEnumerator doAction()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < datas.Length; i++)
        {
            int itemIndex = datas[i][0];
            int amount = datas[i][1];
            int effectCount = 0;
            if (datas[i].Length > 2)
            {
                effectCount = datas[i][2];
            }
            i_item[itemIndex].SetActive(true);
            MusicControl.instance.playSound(MusicControl.soundName.ui_getreward);
            yield return new WaitForSeconds(0.1f);
            // Counts the shown text from 0 up to amount over one second, e.g. amount 250 ends at
            // "x 250", then starts the flying effect for that icon.
            DOTween.To(() => 0, v => t_item[itemIndex].text = "x " + v, amount, 1).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                StartCoroutine(doCreateItemEff(itemIndex, effectCount));
            });
            yield return new WaitForSeconds(0.05f);
        }
        // Waits 2 s after the last icon before refreshing the market UI, then 1 s more before
        // hiding the icons.
        yield return new WaitForSeconds(2f);
        MarketControl.updateUI();
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < i_item.Length; i++)
        {
            i_item[i].SetActive(false);
        }
        // Polls every 0.1 s and leaves only once no icon is active.
        while (true)
        { 
            yield return new WaitForSeconds(0.1f);
            bool allHidden = true;
            for (int i = 0; i < i_item.Length; i++)
            {
                if (i_item[i].activeSelf)
                {
                    allHidden = false;
                }
            }
            if (allHidden)
            {
                break;
            }

        }
        // Chest and overlay fade together over one second; the panel, chest and open effect are
        // hidden only when the fade completes.
        spine_box.DOColor(new Color(1, 1, 1, 0), 1);
        cg.DOFade(0, 1).OnComplete(() =>
        {
            MarketControl.instance.p_getres.SetActive(false);
            spine_box.gameObject.SetActive(false);
            eff_boxOpen.SetActive(false);
        });
    }

    IEnumerator doCreateItemEff(int id, int count)
    {
        yield return new WaitForSeconds(0.3f);
        // At most 60 copies are spawned per resource; a count of 150 yields 60.
        if (count > 60)
        {
            count = 60;
        }
        for (int i = 0; i < count; i++)
        {
            GameObject effect = Instantiate(eff_[id]);
            // Parented beside the popup panel rather than inside it; each copy gets a random scale
            // from 0.35 to 0.65.
            effect.transform.SetParent(MarketControl.instance.p_getres.transform.parent);
            float size = Random.Range(0.35f, 0.65f);
            effect.transform.localScale = new Vector3(1, 1, 1) * size;
            effect.transform.position = i_item[id].transform.position;
            yield return new WaitForSeconds(0.005f);
            StartCoroutine(move(id, effect.transform));
        }
    }

    IEnumerator move(int id, Transform effect)
    {
        float x1 = Random.Range(-3f, 3f);
        float y1 = Random.Range(-8f, 3f);
        // The path runs from the icon to its target, shaped by a random point (x in -3..3, y in
        // -8..3) and the origin; 51 steps at t = 0, 0.02, ..., 1.0 advance one step per frame.
        Bezier myBezier = new Bezier(i_item[id].transform.position, new Vector3(x1, y1, 0), Vector3.zero,
            tr_item[id].transform.position);
        for (int i = 0; i <= 50; i++)
        {
            // Stops early if the copy was destroyed elsewhere; the arrival sound still plays.
            if (effect)
            {
                effect.transform.position = myBezier.GetPointAtTime((float)(i * 0.02));
            }
            else
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        MusicControl.instance.playSound(MusicControl.soundName.ui_gold_add);
        if (effect)
        {
            Destroy(effect.gameObject);
        }
    }

    public void createRes(int id, Vector3 startPostion, int num = 10)
    {
        // Without an end position the copies fly to the resource's tr_item target.
        StartCoroutine(createEff(id, startPostion, num, tr_item[id].transform.position));
    }
    public void createRes(int id, Vector3 startPostion, Vector3 endPosition, int num = 10)
    {
        StartCoroutine(createEff(id, startPostion, num, endPosition));
    }

    IEnumerator createEff(int id, Vector3 startPostion, int num, Vector3 endPosition)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject effect = Instantiate(eff_[id]);
            effect.transform.SetParent(MarketControl.instance.p_getres.transform.parent);
            float size = Random.Range(0.35f, 0.65f);
            effect.transform.localScale = new Vector3(1, 1, 1) * size;
            effect.transform.position = startPostion;
            yield return new WaitForSeconds(0.005f);
            StartCoroutine(move2(id, startPostion, effect.transform, endPosition));
        }
        // The market UI is refreshed 0.6 s after the last copy is spawned, while some may still be
        // in flight.
        yield return new WaitForSeconds(0.6f);
        MarketControl.updateUI();
    }

    IEnumerator move2(int id, Vector3 startPosition, Transform effect, Vector3 endPosition)
    {
        float x1 = Random.Range(-3f, 3f);
        float y1 = Random.Range(-8f, 3f);
        // Same flight as move, but between the caller's start and end points.
        Bezier myBezier = new Bezier(startPosition, new Vector3(x1, y1, 0), Vector3.zero,
            endPosition);
        for (int i = 0; i <= 50; i++)
        {
            if (effect)
            {
                effect.transform.position = myBezier.GetPointAtTime((float)(i * 0.02));
            }
            else
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        MusicControl.instance.playSound(MusicControl.soundName.ui_gold_add);
        if (effect)
        {
            Destroy(effect.gameObject);
        }
    }

    /// <summary>
    /// Held from getBoxRewards until the chest's open event passes it to setDate.
    /// </summary>
    int[][] boxRewards;
    public void getBoxRewards(int[][] resData)
    {
        cg.color = new Color(0, 0, 0, 170f / 255f);
        MarketControl.instance.p_getres.SetActive(true);
        eff_boxOpen.SetActive(false);
        boxRewards = resData;
        // Color is reset because an earlier reward sequence faded the chest to transparent.
        spine_box.color = Color.white;
        spine_box.gameObject.SetActive(true);
        // Added on each call and removed in boxStateEvent once the open event fires.
        spine_box.AnimationState.Event += boxStateEvent;
        // open plays once, then idle_open loops.
        spine_box.AnimationState.SetAnimation(0, "open", false);
        spine_box.AnimationState.AddAnimation(0,"idle_open",true,0);
    }

    void boxStateEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "open")
        {
            MusicControl.instance.playSound(MusicControl.soundName.ui_getreward);
            eff_boxOpen.SetActive(true);
            setDate(boxRewards);
            spine_box.AnimationState.Event -= boxStateEvent;
        }
        
    }
}
