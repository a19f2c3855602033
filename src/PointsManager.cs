/*
 * Builds a clickable grid of UI cells, lets the user place one robot, one target and walls, and
 * finds a route between them by wave numbering. Start fills two stores indexed the same way: the
 * GameObject dictionary for visuals and the Point list for state. Point.number encodes the state:
 * 0 robot, -3 target, -2 wall, -1 free and unreached, and positive values are wave distances from
 * the robot. FindPath resets the numbers, spreads the wave through check, and redraws through
 * updateAll. It then gets a route from createPath, which walks back from the target through
 * chooseSmaller, and repaints those cells. setSize destroys every cell and reruns Start to rebuild
 * the grid.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PointsManager : MonoBehaviour
{
    public GameObject information;
    public GameObject inputfield;
    public Button.ButtonClickedEvent click;
    public Sprite Sprite;
    public Sprite robotSprite;
    public Sprite pathSprite;
    public Canvas canvas;
    public int rows;
    public int colums;
    public Vector2 startCords;
    public float size;

    /// <summary>
    /// Keyed by cell index n, which is also the cell's GameObject name and its position in
    /// pointsList.
    /// </summary>
    private Dictionary<int, GameObject> points;
    /// <summary>
    /// Index equals Point.id, so pointsList[id] and the neighbour arithmetic id±1 and id±colums
    /// address the right cell.
    /// </summary>
    private List<Point> pointsList;
    private bool placeTarget;
    private bool showGrid = true;
    void Start()
    {

        Application.targetFrameRate = 60;
        points = new Dictionary<int, GameObject>();
        pointsList = new List<Point>() { };
        information.GetComponent<TextMeshProUGUI>().text = "";

        
        // Cell centres are 2.5 sizes apart, e.g. size 20 gives a gap of 50 between rows and
        // columns.
        float gap = size * 2.5f;
        int n = 0;
        for (int row = 0; row < rows; row++)
        {
            float y = startCords.y + row * gap;
            for (int column = 0; column < colums; column++)
            {
                float x = startCords.x + column * gap;
                GameObject newObject = new GameObject();
                newObject.name = n.ToString();

                newObject.transform.parent = canvas.transform;

                newObject.transform.position = new Vector2(x,y);
                newObject.transform.localScale = new Vector3(size, size, 1);
                // Layer 5 is Unity's built-in UI layer.
                newObject.layer = 5;


                //RectTransform
                newObject.AddComponent<RectTransform>();
                RectTransform newRect = newObject.GetComponent<RectTransform>();
                newRect.transform.position = new Vector3(x, y, 0);
                newRect.sizeDelta = new Vector2(2.5f, 2.5f);

                //Image
                newObject.AddComponent<CanvasRenderer>();
                newObject.AddComponent<Image>();
                newObject.GetComponent<Image>().sprite = Sprite;

                //Button
                newObject.AddComponent<Button>();
                Button button = newObject.GetComponent<Button>();
                // Every cell shares the one click event, so onClick finds the pressed cell through
                // the EventSystem selection and the cell name.
                button.onClick = click;
                button.targetGraphic = newObject.GetComponent<Graphic>();

                //Text
                GameObject newText = new GameObject();
                newText.name = "Text";

                newText.transform.parent = newObject.transform;

                //RectTransform
                newText.AddComponent<RectTransform>();
                RectTransform newTextRect = newText.GetComponent<RectTransform>();
                newTextRect.transform.position = new Vector3(x, y, 0);
                newTextRect.sizeDelta = new Vector2(1.2f, 1.2f);

                newText.AddComponent<CanvasRenderer>();
                

                //Text
                newText.AddComponent<TextMeshProUGUI>();
                TextMeshProUGUI newTextComponent = newText.GetComponent<TextMeshProUGUI>();
                newTextComponent.fontSize = size;
                newTextComponent.color = Color.black;
                newTextComponent.horizontalAlignment = HorizontalAlignmentOptions.Center;
                newTextComponent.verticalAlignment = VerticalAlignmentOptions.Middle;
                newTextComponent.enableWordWrapping = false;
                newTextComponent.text = "";

                // n % colums == 0 is the first column and (n+1) % colums == 0 the last, so both
                // edge columns start as walls (-2). With colums 10, cells 0, 9, 10 and 19 are
                // walls.
                if (n % colums == 0 || (n+1) % colums == 0)
                {
                    points.Add(n, newObject);
                    pointsList.Add(new Point(x, y, size,n, -2));
                }
                else
                {
                    points.Add(n, newObject);
                    pointsList.Add(new Point(x, y, size, n));
                }

                n++;
            }
        }
    }

    /// <summary>
    /// Only a free, unreached cell (-1) gets step+1, so walls, the robot, the target and already
    /// numbered cells keep their values. An id before the first row or past the last throws and is
    /// skipped.
    /// </summary>
    public void check(int id, int step)
    {
        try
        {
           
            if (pointsList[id].number == -1)
            {
                pointsList[id].number = step + 1;
                
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {

            
            return;
        }
    }  
    public void FindPath()
    {
        // Clears the distances left by an earlier run while keeping the robot, walls and target.
        foreach (Point point in pointsList)
        {
            if(point.number != 0 && point.number != -2 && point.number != -3)
                point.number = -1;
        }
        
        // Pass i spreads only from cells numbered exactly i, so a cell numbered i+1 in this pass
        // waits for the next one. Distances therefore grow one ring at a time from the robot's 0.
        for (int i = 0; i<pointsList.Count; i++)
        {
            
            foreach(Point point in pointsList)
            {
                if(point.number == i)
                {
                    check(point.id - 1, i);
                    check(point.id + 1, i);
                    check(point.id + colums, i);
                    check(point.id - colums, i);
                }
                    
            }
          

        }
        updateAll();
        List<int> path = createPath();
        if (path == null)
        {
            return;
        }
        else
        {
            information.GetComponent<TextMeshProUGUI>().text = "";
            // The robot's own cell is not in the path, so it keeps its robot sprite.
            points.GetValueOrDefault(path[0]).GetComponent<Image>().sprite = robotSprite;
            for (int j = 0; j < path.Count; j++)
            {
                
               points.GetValueOrDefault(path[j]).GetComponent<Image>().sprite = pathSprite; 
                
            }
        }

        
    }

    /// <summary>
    /// The robot cell is found by its sprite, and current starts at the target, found by its "X"
    /// text. The walk runs from target back to robot. The returned list starts at the target and
    /// leaves out the robot cell.
    /// </summary>
    public List<int> createPath()
    {


        List<int> way = new List<int>() { };
        int current = 0;
        int robot = 0;
        try
        {
            // First throws InvalidOperationException when no cell has the robot sprite, which is
            // caught as "no robot".
            robot = points.Keys.Where(p => points.GetValueOrDefault(p).GetComponent<Image>().sprite == robotSprite).First();
        }
        catch(System.InvalidOperationException)
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.red;
            information.GetComponent<TextMeshProUGUI>().text = "Робот не найден";
            return null;
        }
        try
        {
            current = points.Keys.Where(p => points.GetValueOrDefault(p).GetComponentInChildren<TextMeshProUGUI>().text == "X").First();
        }
        catch (System.InvalidOperationException)
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.gray;
            information.GetComponent<TextMeshProUGUI>().text = "Цель не найдена";
            return null;
        }

        int iterations = 0;
        // Each step moves to a neighbour with a smaller distance, so from a target at distance d
        // the walk reaches the robot's 0 in about d steps. The 500 cap stops the loop on larger
        // grids or a walk that never reaches the robot.
        while (current != robot && iterations < 500)
        {
            way.Add(current);
            current = chooseSmaller(current);

            // -1 means chooseSmaller found no numbered neighbour; it has already set the message,
            // so only the partial path is dropped here.
            if (current == -1)
            {
                way.Clear();
                return null;
            }
            iterations++;

        }
        if (iterations >= 500)
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.red;
            information.GetComponent<TextMeshProUGUI>().text = "Путь не найден";
            return null;
        }
        return way;
    }

    /// <summary>
    /// Checks the left, right, upper-index and lower-index neighbours in that order; the strict
    /// &gt; keeps the earlier one on ties. With values 3, 2, 2 and MaxValue the result is id+1.
    /// Because the robot is 0 and walls, the target and unreached cells count as MaxValue, an
    /// adjacent robot is always chosen.
    /// </summary>
    public int chooseSmaller(int id)
    {
        int small = checkSafeValue(id - 1);
        int smallId = id -1;
        if(small > checkSafeValue(id + 1))
        {
            small = checkSafeValue(id + 1);
            smallId = id + 1;
        }
        if(small > checkSafeValue(id - colums))
        {
            small = checkSafeValue(id - colums);
            smallId = id - colums;
        }
        if (small > checkSafeValue(id + colums))
        {
            small = checkSafeValue(id + colums);
            smallId = id + colums;
        }
        // All four neighbours are walls, unreached or off the grid, so the target cannot be
        // reached from here.
        if(small == int.MaxValue)
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.blue;
            information.GetComponent<TextMeshProUGUI>().text = "Путь невозможен";
            return -1;
        }
        return smallId;
            
    }

    /// <summary>
    /// Maps every negative state and every out-of-range index to int.MaxValue, so chooseSmaller's
    /// comparisons need no special cases.
    /// </summary>
    private int checkSafeValue(int id)
    {
        try
        {
            int i = pointsList[id].number;
            if (i < 0)
                return int.MaxValue;
            return i;
        }
        catch(System.ArgumentOutOfRangeException)
        {
            return int.MaxValue;
        }
    }

    public void setGrid(bool showGrid)
    {
        this.showGrid = showGrid;
        
    }

    /// <summary>
    /// Flips the click mode. When placeTarget is true a click places the target, otherwise the
    /// robot.
    /// </summary>
    public void onChange()
    {
        if (placeTarget)
        {
            placeTarget = false;
            return;
        }
        placeTarget = true;
    }
    public void onClick()
    {
        GameObject cell = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        int id = int.Parse(cell.transform.name);
        // Shift edits walls: with Ctrl as well the cell is freed to -1, otherwise it becomes a
        // wall. The robot and target cells cannot be changed this way. Walls are shown by tinting
        // the image, not by swapping the sprite.
        if (Input.GetKey(KeyCode.LeftShift) && pointsList[id].number != 0 && pointsList[id].number != -3)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                pointsList[id].number = -1;
                cell.GetComponent<Image>().color = Color.white;
                return;
            }
            else
            {
                pointsList[id].number = -2;
                cell.GetComponent<Image>().color = Color.black;
                return;
            }
        }
        // The robot and the target never share a cell, so a click on either places nothing.
        if (pointsList[id].number == 0 || pointsList[id].number == -3)
            return;
        if (placeTarget)
        {
            // Frees any earlier target first, so at most one cell holds -3 and createPath's search
            // for "X" finds it.
            foreach (Point point in pointsList)
            {
                if (point.number == -3)
                {
                    point.number = -1;
                    points.GetValueOrDefault(point.id).GetComponentInChildren<TextMeshProUGUI>().text = "";
                }
            }
            cell.GetComponentInChildren<TextMeshProUGUI>().text = "X";
            pointsList[id].number = -3;
        }
        else
        {
            // Likewise frees the previous robot, so only one cell holds 0 and the robot sprite.
            foreach (Point point in pointsList)
            {
                if (point.number == 0)
                {
                    point.number = -1;
                   points.GetValueOrDefault(point.id).GetComponent<Image>().sprite = Sprite;
                }
            }
            cell.GetComponentInChildren<Image>().sprite = robotSprite;
            pointsList[id].number = 0;
        }
        
        
        
    }

    public void updateAll()
    {
        if (showGrid)
        {
            foreach (Point point in pointsList)
            {
                // Resetting the sprite on numbered and free cells clears the path sprites from the
                // last run. Walls, the robot and the target are left as they are.
                if (point.number > 0)
                {
                    points.GetValueOrDefault(point.id).GetComponentInChildren<TextMeshProUGUI>().text = point.number.ToString();
                    points.GetValueOrDefault(point.id).GetComponent<Image>().sprite = Sprite;
                }
                else if (point.number == -1)
                {
                    points.GetValueOrDefault(point.id).GetComponentInChildren<TextMeshProUGUI>().text = "";
                    points.GetValueOrDefault(point.id).GetComponent<Image>().sprite = Sprite;
                }
            }

        }
        else
        {
            // With the grid hidden, the distances stay in pointsList and only their text is
            // blanked.
            foreach (Point point in pointsList)
            {
                if (point.number > 0)
                {
                    points.GetValueOrDefault(point.id).GetComponentInChildren<TextMeshProUGUI>().text = "";
                    points.GetValueOrDefault(point.id).GetComponent<Image>().sprite = Sprite;
                }
            }
        }
    }

    public void setSize()
    {
        string s = inputfield.GetComponent<TMP_InputField>().text;
        if(s == "")
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.gray;
            information.GetComponent<TextMeshProUGUI>().text = "Данные не введены";
            return;
        }
        try
        {
            // A value that fails to parse leaves size unchanged.
            size = float.Parse(s);
        }
        catch (System.FormatException)
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.blue;
            information.GetComponent<TextMeshProUGUI>().text = "Введено не число";
            return;
        }
        // A size of zero or less fits no cell, so the grid is kept.
        if (size <= 0)
        {
            information.GetComponent<TextMeshProUGUI>().color = Color.blue;
            information.GetComponent<TextMeshProUGUI>().text = "Размер должен быть больше нуля";
            return;
        }
        // Rows and columns are as many cells as fit 385 by 880 units, e.g. size 30 gives rows 12
        // (385/30 = 12.8) and colums 29.
        rows = (int)System.Math.Floor(385f / size);
        colums = (int)System.Math.Floor(880f / size);

        // The column count is made even, so 29 becomes 30.
        if (colums % 2 != 0)
            colums++;
        startCords = new Vector2(0 - size - 8f, size + 10);
        foreach(GameObject cell in points.Values)
        {
            Destroy(cell);
        }
        points.Clear();
        pointsList.Clear();
        // Start rebuilds the grid with the new rows, colums, size and startCords, and resets the
        // message text.
        Start();
    }
}
