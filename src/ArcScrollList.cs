/*
 * Lays a data list out on a wheel of listItemN recycled items rotated about this object, scrolled
 * by dragging inside its Collider2D. Dragging adds the angle swept around the center to
 * contentAngle and turns every item by the same amount. Each Update moves items that leave the arc
 * to its other end, bound to data listItemN positions away, takes round(contentAngle / itemAngle)
 * as the selected position, and advances a short snap tween. SetData must come first, since it
 * supplies the data and builds the items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ArcScrollList : MonoBehaviour 
{
    public Camera mainCam;
    public SelectMusicItem listItem;
    public float itemAngle = 25;
    public int listItemN = 7;
    /// <summary>
    /// Jumps without animation: item i is rebound to position i + value at angle -itemAngle * i, so
    /// item 0 sits at 0° and the next Update selects value. The getter wraps the raw position into
    /// the data range.
    /// </summary>
    public int selectedIndex
    {
        set
        {
            contentAngle = value * itemAngle;
            for (int i = 0; i < listItemN; i++)
            {
                SelectMusicItem item = listItemArr[i];
                int index = FixIndexN(i + value, dataLeng);
                item.SetData(i + value, dataList[index]);
                Quaternion angle = new Quaternion();
                angle.eulerAngles = new Vector3(0, 0, -itemAngle * i);
                item.transform.localRotation = angle;
            }
            Debug.Log("contentAngle   " + contentAngle);
        }
        get { return FixIndexN(_currentItemIndex, dataLeng); }
    }
    /// <summary>
    /// Setter takes the position of the last entry whose songIndex matches, or 0 when none does.
    /// </summary>
    public int selectedSongIndex
    {
        set
        {
            int n = 0;
            int idx = 0;
            foreach (MusicSelectInfo info in GetAllData())
            {
                if (info.songIndex == value)
                {
                    n = idx;
                }
                idx++;
            }

            selectedIndex = n;
        }
        get
        {
            return GetData(selectedIndex).songIndex;
        }
    }
    /// <summary>
    /// Starting at -1 lets the first position computed in Update count as a change.
    /// </summary>
    private int _currentItemIndex = -1;
    private int dataLeng = 9;
    Collider2D touchArea;
    private SelectMusicItem[] listItemArr;
    private float contentAngle;
    public Action<int> OnChangeIndex;
    List<MusicSelectInfo> dataList;
    bool isInit;
    float archAngle;
    float startTouchAngle;
    bool isMoveList;
    bool isStartDrag;

    float _toAngle;
    float _fromAngle;
    float _count;
    float _prevK;

    public void SetData(List<MusicSelectInfo> _dataList)
    {
        dataList = _dataList;
        dataLeng = dataList.Count;
        Init();
    }

    public List<MusicSelectInfo> GetAllData()
    {
        return dataList;
    }

    public MusicSelectInfo GetData(int index)
    {
        return dataList[index];
    }

    /// <summary>
    /// C# % keeps the dividend's sign, so negatives take extra steps: -12 with total 9 gives -3,
    /// then 6.
    /// </summary>
    int FixIndexN(int n, int total)
    {
        if (n >= 0)
        {
            return n % total;
        }
        else
        {
            return FixIndexN((n + total) % total, total);
        }
    }

    void SetCurrentItemIndex(int n)
    {
        // Only a change notifies and refocuses; OnChangeIndex gets the wrapped index, while focus
        // compares the unwrapped position with each item's itemIndex.
        if (_currentItemIndex == n)
        {
            return;
        }
        _currentItemIndex = n;
        if (OnChangeIndex != null)
            OnChangeIndex(selectedIndex);

        foreach (var item in listItemArr)
        {
            item.SetFocus(_currentItemIndex == item.itemIndex);
        }
    }

    public int GetIndexBySongIdx(int songIndex)
    {

        // First match wins; an unknown song maps to position 0.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].songIndex == songIndex)
            {
                return i;
            }
        }
        return 0;
    }

    public void Init()
    {
        // Runs once, so later SetData calls replace the data and length but keep the existing
        // items and their bindings.
        if (isInit)
            return;
        touchArea = GetComponent<Collider2D>();
        // Angle from first to last item, e.g. 7 items at 25° gives 150°.
        archAngle = (listItemN - 1) * itemAngle;
        listItemArr = new SelectMusicItem[listItemN];
        for (int i = 0; i < listItemN; i++)
        { 
            SelectMusicItem item = Instantiate(listItem);
            listItemArr[i] = item;
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            int index = FixIndexN(i, dataLeng);
            item.SetData(i, dataList[index]);

            Quaternion angle = new Quaternion();
            angle.eulerAngles = new Vector3(0, 0, -itemAngle * i);
            item.transform.localRotation = angle;

        }
        contentAngle = 0;
        RepositionItem();

        isInit = true;
        UIEventListener.Get(touchArea.gameObject).onDragStart = MoveListStart;
        UIEventListener.Get(touchArea.gameObject).onDrag = MoveList;
        UIEventListener.Get(touchArea.gameObject).onDragEnd = MoveListEnd;
    }

    void MoveListStart(GameObject go)
    {
        Vector3 mousePosition = mainCam.ScreenToWorldPoint(Input.mousePosition);
        MoveListStart(mousePosition);
    }
    void MoveList(GameObject go, Vector2 delta)
    {
        Vector3 mousePosition = mainCam.ScreenToWorldPoint(Input.mousePosition);
        MoveList(mousePosition);
    }
    void MoveListEnd(GameObject go)
    {
        Vector3 mousePosition = mainCam.ScreenToWorldPoint(Input.mousePosition);
        MoveListEnd(mousePosition);
    }

    /// <summary>
    /// Only sets a snap target one step ahead; MoveListIndex plays it on following frames unless a
    /// drag is active.
    /// </summary>
    public void SelectNextItem()
    {
        _toAngle = (_currentItemIndex + 1) * itemAngle;
        _fromAngle = contentAngle;
        _count = _prevK = 0;
    }

    public void SelectPrevItem()
    {
        _toAngle = (_currentItemIndex - 1) * itemAngle;
        _fromAngle = contentAngle;
        _count = _prevK = 0;
    }

    void RepositionItem()
    {
        for (int i = 0; i < listItemN; i++)
        {
            SelectMusicItem item = listItemArr[i];
            // Adding 720 keeps negative angles positive before %, giving 0..360.
            float z = (item.transform.localRotation.eulerAngles.z + 720f) % 360;
            // With 7 items at 25° the limit is 100°: z in (170, 260) is an item past -100°, moved
            // forward; z in (100, 190) is past +100°, moved back; from 170 to 190 the first branch
            // wins. Example: at Init item 6 sits at -150°, normalised 210, so it moves to 25°
            // showing position -1.
            if (z > 170 && z < 360 - (archAngle / 2 + itemAngle))
            {

                RepositionUp(item);
            }
            else if (z < 190 && z > archAngle / 2 + itemAngle)
            {
                RepositionDown(item);
            }
        }
    }

    void RepositionUp(SelectMusicItem item)
    {
        // Shifting by listItemN steps keeps the itemAngle spacing, and the bound position shifts
        // by listItemN to match.
        item.transform.localEulerAngles += new Vector3(0, 0, archAngle + itemAngle);
        int index = FixIndexN(item.itemIndex - listItemN, dataLeng);
        item.SetData(item.itemIndex - listItemN, dataList[index]);
    }

    void RepositionDown(SelectMusicItem item)
    {

        item.transform.localEulerAngles -= new Vector3(0, 0, archAngle + itemAngle);
        int index = FixIndexN(item.itemIndex + listItemN, dataLeng);
        item.SetData(item.itemIndex + listItemN, dataList[index]);
    }

    void Update() 
    {
        if (!isInit)
            return;
        // Items are recycled first, then the selection is derived, then the snap tween advances.
        RepositionItem();
        SetCurrentItemIndex(Mathf.RoundToInt(contentAngle / itemAngle));
        MoveListIndex();
    }

    void MoveListStart(Vector3 position)
    {
        if (!touchArea.OverlapPoint(position))
        {
            return;
        }
        isMoveList = true;
        isStartDrag = true;
        startTouchAngle = Angle(transform.position, position);
        
    }
    void MoveList(Vector3 position)
    {
        // Leaving the area clears isStartDrag, so re-entering resets the reference angle instead
        // of jumping by the angle swept outside.
        if (!touchArea.OverlapPoint(position))
        {
            isStartDrag = false;

            return;
        }

        if (!isStartDrag)
        {
            MoveListStart(position);
        }

        float angle = Angle(transform.position, position);
        // A crossing of ±180° stays small: 179° to -179° is a raw -358° that becomes +2°.
        float delta = ConvertSmallAngle( angle - startTouchAngle);
        contentAngle += delta;
        startTouchAngle = angle;
        Vector3 deltaV = new Vector3(0, 0, delta);
        for (int i = 0; i < listItemN; i++)
        {
            SelectMusicItem item = listItemArr[i];
            item.transform.localEulerAngles += deltaV;
        }
    }
    void MoveListEnd(Vector3 position)
    {
        isMoveList = false;
        isStartDrag = false;
        // Snaps to the position chosen by the last Update, starting from the current contentAngle.
        _toAngle = _currentItemIndex * itemAngle;
        _fromAngle = contentAngle;
        _count = 0;
        _prevK = 0;
    }


    float ConvertSmallAngle(float a)
    {
        if (a > 180)
        {
            return a - 360;
        }
        else if (a < -180)
        {
            return a + 360;
        }
        return a;
    }

    void MoveListIndex()
    {
        if (isMoveList)
            return;
        if (_count > 1f)
            return;
        // _count grows 10 per second, so a snap lasts about 0.1 s; Lerp clamps t at 1.
        _count += Time.deltaTime * 10;
        float angle = Mathf.Lerp(_fromAngle, _toAngle, _count) - _fromAngle;
        // Only the change since last frame is applied, so the steps sum to _toAngle - _fromAngle,
        // e.g. -5° from 30° to 25°.
        Vector3 deltaV = new Vector3(0, 0, angle - _prevK);
        contentAngle += angle - _prevK;
        _prevK = angle;

        for (int i = 0; i < listItemN; i++)
        {
            SelectMusicItem item = listItemArr[i];
            item.transform.localEulerAngles += deltaV;
        }
    }

    public float Angle(Vector2 from, Vector2 to)
    {
        // Only differences between calls are used, so the direction of the vector does not matter.
        return Mathf.Atan2(from.y - to.y, from.x - to.x) / Mathf.PI * 180;

    }

    private Vector3 MousePosition2ScreenPosition(Vector3 mousePosition)
    {
        Vector3 retVec = new Vector3();
        retVec.x = mousePosition.x / Screen.width * 640.0f;
        retVec.y = mousePosition.y / Screen.height * 1136.0f;
        return retVec;
    }
}
