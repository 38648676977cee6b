/*
 * Draws the rank as a row of horseshoe sprites. LoadData rebuilds the children with one gold
 * sprite per current rank point and one empty sprite per remaining point, each 55 units apart,
 * then centres the row. AnimateRankStar attaches particle effects to the last gold sprites, so it
 * depends on LoadData having filled the gold list first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StarGridController : MonoBehaviour
{
    private const int xstep = 55;
    private static readonly string PARTICLE_HORSESHOE = "Saloon/MissionBoard/MissionHorseShoe";

    public UIAtlas uiAtlas;
    private int localXpos = 0;

    private static string goldName = "horseshoe_icon_gold";
    private static string emptyName = "horseshoe_icon_empty";
    
    private List<GameObject> shoeGold;

    public List<ParticleSystem> pslist;

    void Start()
    {

    }

    public void LoadData(Hashtable data)
    {
        ClearChildren();
        int currentRankPoints = Convert.ToInt32(data["currentrankpoints"]);
        int maxRankPoints = Convert.ToInt32(data["maxrankpoints"]);

        localXpos = 0;
        AddHorseShoeGold(currentRankPoints);
        // If current exceeds max the count is negative and the loop adds no empty sprites.
        AddHorseShoeEmpty(maxRankPoints - currentRankPoints);
        CenterGridSelfInBoard();
    }

    private void CenterGridSelfInBoard()
    {
        // localXpos ends one step past the last sprite, so removing a step and halving gives the
        // row's centre. Sprites at 0, 55 and 110 leave localXpos at 165, which moves the grid to
        // -55.
        TransformUtils.SetLocalPositionX(transform, -Convert.ToSingle(localXpos - xstep) / 2.0f);
        gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    private void AddHorseShoeGold(int cnt)
    {
        shoeGold = AddSprite(cnt, goldName);
    }

    private void AddHorseShoeEmpty(int cnt)
    {
        AddSprite(cnt, emptyName);
    }

    private List<GameObject> AddSprite(int cnt, string spriteName)
    {
        List<GameObject> golist = new List<GameObject>();
        for (int i = 0; i < cnt; i++)
        {
            GameObject newShoe = CreateSprite(spriteName);
            golist.Add(newShoe);

            TransformUtils.SetLocalPositionX(newShoe.transform, Convert.ToSingle(localXpos));
            localXpos += xstep;
        }

        return golist;
    }

    private GameObject CreateSprite(string spriteName)
    {
        UISprite sp = NGUITools.AddSprite(gameObject, uiAtlas, spriteName);
        sp.MakePixelPerfect();

        GameObject newSprite = sp.gameObject;
        newSprite.name = spriteName;
        return newSprite;
    }

    public void ClearChildren() 
    {
        shoeGold = new List<GameObject>();
        HNDebug.Log("=========ClearChildren");
        List<GameObject> childToBeDestroyed = new List<GameObject>();

        foreach (Transform tf in transform)
        {
            childToBeDestroyed.Add(tf.gameObject);
        }

        childToBeDestroyed.ForEach(delegate(GameObject child)
        {
            // Children are collected first and destroyed afterward so the hierarchy is not changed
            // while it is being enumerated. DestroyImmediate removes them before the new sprites
            // are added.
            DestroyImmediate(child);
        });

        childToBeDestroyed.Clear();
    }

    public void AnimateRankStar(Hashtable data)
    {
        int animateCnt = Convert.ToInt32(data["AnimateCnt"]);
        if(shoeGold.Count < animateCnt)
        {
            HNDebug.Log("wrong logic");
            return;
        }

        pslist = new List<ParticleSystem>();
        // Keeps only the last animateCnt gold sprites: with 5 gold sprites and a count of 2, the
        // first 3 are dropped.
        shoeGold.RemoveRange(0, (shoeGold.Count - animateCnt));
        foreach(GameObject go in shoeGold)
        {
            GameObject ps = Instantiate(Resources.Load(PARTICLE_HORSESHOE)) as GameObject;
            ps.transform.parent = go.transform;
            ps.transform.localPosition = Vector3.zero;
            ps.transform.localRotation = Quaternion.Euler(0, 180, 0);
            ps.transform.localScale = Vector3.one;
            pslist.Add(ps.GetComponent<ParticleSystem>());
        }

        Invoke("PlayParticleSystem", 0.3f);
    }

    protected void PlayParticleSystem()
    {
        foreach(ParticleSystem ps in pslist)
        {
            // Unity's null check skips effects whose objects were destroyed in the meantime, such
            // as by ClearChildren during a new LoadData before the 0.3 second Invoke fires.
            if(ps)
            {
                ps.Play();
            }
        }
    }
}
