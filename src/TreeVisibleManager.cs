/*
 * Makes a tree look endless by reusing three groups of ten rows. init creates the groups once and
 * fills them through TreeChange, which destroys the rows and re-instantiates them from the prefab
 * named "tree" plus the level. Each Update picks mid, top and bot groups from the camera's y,
 * stacks them around it and renumbers every row's height. The renumbering lets setDynamicHeight
 * hide or label each row. The recorded bottom and top heights then back isCurVisibleHeight and
 * getVisibleRange. Update and TreeChange both read childGroups, which only init creates.
 */
using UnityEngine;
using callback;
using ItemShop;

public class TreeVisibleManager : Singleton<TreeVisibleManager>
{
    private const int GroupNumber = 3;
    public Transform initPosition;
    [HideInInspector]
    public float YDif_group;
    /// <summary>
    /// World-space y distance between neighbouring rows; one group spans ten of these, about 9.517.
    /// </summary>
    public const float YDif_Child = 0.9517211f;
    [HideInInspector]
    public float YOfGroup0;

    private GameObject[] childGroups;
    public GameObject[] prefab_tree;
    private GameObject curPrefab;
    private TreeChild curPrefab_treeChild;
    private int curlevel;
    private int ChildNumberOfOnegroup = 10;
    /// <summary>
    /// Offsets heights so that row 0 of group 0 is height 1.
    /// </summary>
    private int ChildHeightStart = 1;

    private int curBotHeight;
    private int curTopHeight;

    [HideInInspector]
    public Transform bot, mid, top;

    public void GrowupAnimation()
    {
        for (int i = 0; i < GroupNumber; i++)
        {
            GameObject group = childGroups[i];
            for (int j = 0; j < group.transform.childCount; j++)
            {
                Transform child = group.transform.GetChild(j);
                TreeChild TC = child.GetComponent<TreeChild>();
                // Only the row at the tree's current height pops.
                if (TC.myHeight_Dynamic == Singleton<Tree>.Instance.CurHeight)
                {
                    TC.popAnimation();
                }
            }
        }
    }


    /// <summary>
    /// 현재 나무의 프리팹을 반환합니다.
    /// </summary>
    /// <returns></returns>
    public TreeChild getCurTreeChild()
    {
        return curPrefab_treeChild;
    }


    //change height number to y
    public float height2y(int height)
    {
        return initPosition.position.y + height*YDif_Child;
    }

    public int y2Height(float y)
    {
        // Truncates before adding 1: a y 0.5 steps above initPosition gives 0, so it returns
        // height 1.
        return (int)((y - initPosition.position.y)/YDif_Child)+1;
    }
    public void init()
    {
        YDif_group = YDif_Child * ChildNumberOfOnegroup;
        // Groups are built once; later init calls only reset YOfGroup0 and refill the rows through
        // TreeChange.
        if (childGroups == null)
        {
            childGroups = new GameObject[GroupNumber];
            for (int i = 0; i < GroupNumber; i++)
            {
                GameObject Emptyobject = new GameObject();
                Emptyobject.transform.position = initPosition.position + new Vector3(0, YDif_group * i, 0);
                Emptyobject.transform.parent = transform;
                childGroups[i] = Emptyobject;
            }
        }
        YOfGroup0 = initPosition.position.y;

        TreeChange(Singleton<Tree>.Instance.CurLevel);
        Singleton<Shop>.Instance.addOnStateChange(OnItemStateChange);
    }

    /// <summary>
    /// 현재 level에 따른 prefab으로 바꿉니다. 나무레벨이 오른게 아니며 상점에서 나무이펙트를 바꾼 것입니다.
    /// </summary>
    private void OnItemStateChange()
    {
        // Rebuilds only when the tree's level differs from the one last built.
        if (curlevel != Singleton<Tree>.Instance.CurLevel)
        {
            TreeChange(Singleton<Tree>.Instance.CurLevel);
        }
    }


    /// <summary>
    /// 나무의 타입을 int로 받습니다. 실시간으로 변경가능.
    /// </summary>
    /// <param name="level"></param>
    public void TreeChange(int level)
    {
        for (int i = 0; i < childGroups.Length; i++)
        {
            foreach (Transform child in childGroups[i].transform)
            {
                // Destroy takes effect at the end of the frame, so old rows still exist while the
                // new ones are added.
                Destroy(child.gameObject);
            }
        }

        for (int j = 0; j < GroupNumber; j++)
        {
            for (int i = 0; i < ChildNumberOfOnegroup; i++)
            {
                // findPrefab returns null for an unknown level name, and Instantiate then throws.
                GameObject t = Instantiate(findPrefab("tree"+level),
                    new Vector3(transform.position.x, YOfGroup0 + ChildNumberOfOnegroup*YDif_Child*j + i*YDif_Child, -i*0.01f),
                    Quaternion.identity);
                t.name = j + " , " + i;
                t.transform.parent = childGroups[j].transform;
                // Replaces the world position set above: each row sits i steps up inside its
                // group, with z reduced by 0.01 per row.
                t.transform.localPosition = new Vector3(transform.position.x, i*YDif_Child, -i*0.01f);

                // A fresh row keeps the prefab's myHeight_Dynamic until Update assigns its real
                // height.
                if (t.GetComponent<TreeChild>().myHeight_Dynamic < 0 ||
                    t.GetComponent<TreeChild>().myHeight_Dynamic > Singleton<Tree>.Instance.CurHeight)
                {
                    t.SetActive(false);
                }
            }
        }
        curlevel = level;
        // getCurTreeChild returns this prefab's component, not a row in the scene.
        curPrefab = findPrefab("tree"+level);
        curPrefab_treeChild = curPrefab.GetComponent<TreeChild>();

    }


    int testTreeLevel = 1;

    /// <summary>
    /// only for test
    /// </summary>
    public void changeTree()
    {
        if (testTreeLevel == 1)
        {
            testTreeLevel = 2;
            TreeChange(2);

        }
        else
        {
            testTreeLevel = 1;
            TreeChange(1);
        }
    }

    /// <summary>
    /// final prefab을 찾습니다. 잘못보면 다른거 들고옴.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject findPrefab(string id)
    {
        // Returns the first prefab whose name matches exactly, or null if none does.
        foreach (GameObject prefab in prefab_tree)
        {
            if (prefab.name == id)
            {
                return prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// 설정된 나무의 높이가 실제 Current tree(캐릭터가 위치한곳에서의 visible된 나무 리스트)에 있는지 여부를 테스트합니다.
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    public bool isCurVisibleHeight(int height)
    {
        // The height must lie in the range Update last recorded and also between 1 and CurHeight.
        if (height >= curBotHeight && height <= curTopHeight
            && height > 0 && height <= Singleton<Tree>.Instance.CurHeight
            )
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 현재 visible된 나무의 높이를 토대로 visible된 범위(가장 낮은높이와 가장 높은 높이)를 반환합니다. returned vector2 : x = 하한높이 , y = 상한높이.
    /// </summary>
    /// <returns></returns>
    public Vector2 getVisibleRange()
    {
        // Clamps the top to CurHeight and the bottom to 1; a range of 11..40 with CurHeight 25
        // gives (11, 25).
        int high = curTopHeight > Singleton<Tree>.Instance.CurHeight ? Singleton<Tree>.Instance.CurHeight : curTopHeight;
        int low = curBotHeight > 1 ? curBotHeight : 1;
        
        return new Vector2(low, high);
    }

    private void Update()
    {
        float characterY = Camera.main.transform.position.y;

        // Casting to int truncates toward zero: a camera y of 20 gives group 2 and slot 2.
        int groupIndex = (int)(characterY / YDif_group);
        int i = groupIndex % GroupNumber;

        // A camera more than one group length below zero gives a negative index, and C# % keeps
        // the sign, so that frame is skipped.
        if (i < 0)
            return;

        
        // The slot's group becomes mid, the next one top and the previous one bot; when the camera
        // climbs a slot, the old bot becomes the new top.
        switch (i)
        {
            case 0:
                top = childGroups[1].transform;
                mid = childGroups[0].transform;
                bot = childGroups[2].transform;
                break;
            case 1:
                top = childGroups[2].transform;
                mid = childGroups[1].transform;
                bot = childGroups[0].transform;
                break;
            case 2:
                top = childGroups[0].transform;
                mid = childGroups[2].transform;
                bot = childGroups[1].transform;
                break;
        }
        //YDif_group * (groupIndex + 1) == the y of top
        //YDif_group * groupIndex == the y of mid
        //YDif_group * (groupIndex -1) == the y of bot
      
        top.transform.position = new Vector3(top.transform.position.x, YDif_group * (groupIndex + 1) + YOfGroup0, initPosition.position.z-0.1f);
        // z runs -0.1 for top, 0 for mid and +0.1 for bot, relative to initPosition.
        mid.transform.position = new Vector3(mid.transform.position.x, YDif_group * (groupIndex) + YOfGroup0, initPosition.position.z);
        bot.transform.position = new Vector3(bot.transform.position.x, YDif_group * (groupIndex -1) + YOfGroup0, initPosition.position.z+0.1f);


        for (int j = 0; j < ChildNumberOfOnegroup; j++)
        {
            TreeChild tc = top.transform.GetChild(j).GetComponent<TreeChild>();
            // Heights are 10 × group + j + 1; with groupIndex 2, mid holds 21..30, top 31..40 and
            // bot 11..20.
            tc.setDynamicHeight(ChildNumberOfOnegroup * (groupIndex + 1) + j + ChildHeightStart);

            TreeChild tc1 = mid.transform.GetChild(j).GetComponent<TreeChild>();
            tc1.setDynamicHeight(ChildNumberOfOnegroup * (groupIndex) + j + ChildHeightStart);

            TreeChild tc2 = bot.transform.GetChild(j).GetComponent<TreeChild>();
            tc2.setDynamicHeight(ChildNumberOfOnegroup * (groupIndex - 1) + j + ChildHeightStart);
        }

        // Reads the last child of top and the first of bot, which relies on children staying in
        // instantiation order.
        curTopHeight = top.GetChild(ChildNumberOfOnegroup -1).GetComponent<TreeChild>().myHeight_Dynamic;
        curBotHeight = bot.GetChild(0).GetComponent<TreeChild>().myHeight_Dynamic;
    }
}
