/*
 * Plots signed integers as a line chart whose area down to the zero baseline is filled blue for
 * non-negative values and red for negative ones. UpdateDate scales the values into valuePointsList
 * with matching baseline points, destroys the objects spawned by the previous call and spawns new
 * lines and points from the prefabs. It also marks the graphic dirty, so OnPopulateMesh rebuilds
 * the fill from the two point lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeSharingChart : UnityEngine.UI.Graphic
{

    public GameObject linePrefab;
    public GameObject pointPrefab;

    private List<Vector3> valuePointsList = new List<Vector3>();
    private List<Vector3> xPointsList = new List<Vector3>();
    private List<GameObject> spawnedObjects = new List<GameObject>();

    public List<Vector3> pointPosList;

    private Color32 blueColor = new Color32(83, 148, 255, 60);
    private Color32 redColor = new Color32(255, 32, 32, 60);

    private float maxY = 85f;

    private float maxX = 459f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    //获得需要画折线图的数据
    public void UpdateDate(List<int> valueList)
    {
        //获得最大值
        int maxValue = 0;
        foreach (int i in valueList)
        {
            if (Mathf.Abs(i) > maxValue)
                maxValue = Mathf.Abs(i);
        }
        // The largest magnitude maps to maxY: for {10, -20, 5} the max is 20, so rate is 4.25 and
        // -20 lands at y -85. An all-zero list gives rate 0 and a flat line.
        float rate = maxValue > 0 ? maxY / maxValue : 0f;//设定规定

        // Spreads points evenly over maxX, from x 0 to x 459. Three values give a step of 229.5,
        // and a single value stays at x 0.
        float rateX = valueList.Count > 1 ? maxX / (valueList.Count - 1) : 0f;

        valuePointsList.Clear();
        xPointsList.Clear();

        foreach (GameObject obj in spawnedObjects)
        {
            if (obj != null)
                Destroy(obj);
        }
        spawnedObjects.Clear();
        pointPosList.Clear();

        int indexValue = 0;
        foreach (int i in valueList)
        {
            valuePointsList.Add(new Vector3(indexValue * rateX, i * rate, 0));
            xPointsList.Add(new Vector3(indexValue * rateX, 0, 0));
            indexValue++;
        }

        SetAllDirty();

        //创建线段
        for (int i = 0; i < valuePointsList.Count; i++)
        {
            Vector3 point = valuePointsList[i];

            if (i != valuePointsList.Count - 1)
            {
                drawLine(point, valuePointsList[i + 1]);
            }
        }

        //创建点
        for (int i = 0; i < valuePointsList.Count; i++)
        {
            Vector3 point = valuePointsList[i];
            drawPoint(point);
        }

    }

    //重画mesh
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        int count = valuePointsList.Count;

        for (int i = 0; i < count; i++)
        {
            if (valuePointsList[i].y >= 0)
            {
                // Vertices 0..count-1 are baseline points and count..2*count-1 the value points.
                // Each vertex takes the colour of its own value's sign.
                vh.AddVert(xPointsList[i], blueColor, Vector2.zero);
            }
            else
            {
                vh.AddVert(xPointsList[i], redColor, Vector2.zero);
            }
        }

        for (int i = 0; i < count; i++)
        {
            if (valuePointsList[i].y >= 0)
            {
                vh.AddVert(valuePointsList[i], blueColor, Vector2.zero);
            }
            else
            {
                vh.AddVert(valuePointsList[i], redColor, Vector2.zero);
            }
        }

        for (int i = 0; i < count-1; i++)
        {
            //每段添加2个三角形
            vh.AddTriangle(i, i + 1, count + i);
            vh.AddTriangle(i + 1, count + i, count + i + 1);
        }
    }

    //依次绘制线段
    private void drawLine(Vector3 startPos, Vector3 endPos)
    {
        GameObject line = GameObject.Instantiate(linePrefab);
        spawnedObjects.Add(line);
        // Lines and points share the point prefab's parent with local transforms kept, so their
        // localPosition values are chart coordinates in that parent's space.
        line.transform.SetParent(pointPrefab.transform.parent, false);

        // A segment is red only when both ends are at or below zero, while a point or fill vertex
        // at exactly zero counts as blue.
        if (startPos.y <= 0 && endPos.y <= 0)
        {
            line.GetComponent<Image>().color = new Color32(redColor.r, redColor.g, redColor.b, 180);
        }
        else
        {
            line.GetComponent<Image>().color = new Color32(blueColor.r, blueColor.g, blueColor.b, 180);
        }

        line.transform.localPosition = startPos;

        //计算角度
        float angle = (float)BattleMath.AngleBetween(startPos, endPos);
        line.transform.localRotation = Quaternion.Euler(0, 0, angle);

        //计算长度
        float distance = Vector2.Distance(startPos, endPos);
        // The width is the segment length and the height is 1, with rotation from
        // BattleMath.AngleBetween.
        line.GetComponent<RectTransform>().sizeDelta = new Vector2(distance, 1);
    }

    //依次绘制点
    private void drawPoint(Vector3 pos)
    {
        // Points with a NaN coordinate add nothing to spawnedObjects or pointPosList.
        if(float.IsNaN(pos.x) || float.IsNaN(pos.y))
        {
            return;
        }

        GameObject point = GameObject.Instantiate(pointPrefab);
        spawnedObjects.Add(point);
        point.transform.SetParent(pointPrefab.transform.parent, false);

        if(pos.y < 0)
            point.GetComponent<Image>().color = new Color32(255, 32, 32, 255);
        else
            point.GetComponent<Image>().color = new Color32(83, 148, 255, 255);

        point.transform.localPosition = pos;
        pointPosList.Add(point.transform.position);
    }
}
