/*
 * Base for one row of a tree. Each frame, TreeVisibleManager reassigns the row's height through
 * setDynamicHeight. That method hides rows above the tree's current height or at zero or below,
 * and restores the start scale on visible ones. It shows a km label on every fifth row and a bold
 * white one on the top row, then hands the height to the subclass's HeightChanged. Subclasses
 * supply apple placement and per-height visuals.
 */
using UnityEngine;

public abstract class TreeChild : MonoBehaviour
{
    public int myHeight_Dynamic;
    public int id;

    Vector3 initScale;
    public TextMesh label_heigh;

    GameObject childobj;

    public GameObject treesub;
   
    public float growthPointY = 0.1f;

    Color initColor;

    public abstract Vector3 getRandomApplePosition(int height);
    public abstract void HeightChanged(int height);
    

	// Use this for initialization
	void Start ()
	{
	    // Records the scale and label colour that setDynamicHeight restores after pop animations
	    // and top-row restyling.
	    initScale = transform.localScale;
        initColor = label_heigh.color;
	}

    /// <summary>
    /// 나무의 높이를 실시간으로 변경합니다.
    /// </summary>
    /// <param name="height"></param>
    public void setDynamicHeight(int height)
    {
        myHeight_Dynamic = height;

        //온오프 리셋
        label_heigh.gameObject.SetActive(false);

        //높이 상대 비교
        if (myHeight_Dynamic > Singleton<Tree>.Instance.CurHeight
            || myHeight_Dynamic <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if (myHeight_Dynamic <= Singleton<Tree>.Instance.CurHeight)
        {
            //show
            gameObject.SetActive(true);
            transform.localScale = initScale;

            //display Label
            if (myHeight_Dynamic % 5 == 0 && myHeight_Dynamic < Singleton<Tree>.Instance.CurHeight - 1)
            {
                label_heigh.gameObject.SetActive(true);
                label_heigh.text = myHeight_Dynamic + "km";
                label_heigh.color = initColor;
                label_heigh.fontStyle = FontStyle.Normal;
            }

            if (myHeight_Dynamic == Singleton<Tree>.Instance.CurHeight)
            {
                label_heigh.gameObject.SetActive(true);
                label_heigh.color = new Color(1f, 1f, 1f, 1f);
                label_heigh.fontStyle = FontStyle.Bold;
                label_heigh.text = myHeight_Dynamic + "km";
            }
        }

        // Hidden rows never reach this because of the early return above.
        HeightChanged(height);
    }


    /// <summary>
    /// 레벨업시 나무를 pop up animation을 통해 보여줍니다. 회전을 주었기에...
    /// </summary>
    public void popAnimation()
    {


        gameObject.SetActive(true);
        iTween.PunchScale(gameObject, initScale, 1);


    }

    void OnClick()
    {

        // Only rows below height 10 open the tree shop when clicked.
        if (myHeight_Dynamic < 10)
        {
            Singleton<PanelManager>.Instance.openShopOfTree();
        }
    }
}
