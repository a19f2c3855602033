/*
 * Tests that drive the example scene the same way the program does: each test builds a fresh
 * scene, feeds it typed lines through Program.Handle, then reads cells back through Program.Token.
 * Run is the shared driver. Info reads the information text, and PathLength counts the cells
 * marked as path. Because Handle catches exceptions and only prints them, a failing line never
 * fails a test by itself; only the assertions do.
 */
using System.Linq;
using TMPro;
using Xunit;

/// <summary>
/// Drives the jobs through the example's own scene and line handling, as the program does.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Each call builds a new 9 by 22 grid, so tests share no cell state. The lines are handled in
    /// order.
    /// </summary>
    private static PointsManager Run(params string[] lines)
    {
        PointsManager manager = Program.BuildScene();
        foreach (string line in lines)
        {
            Program.Handle(manager, line);
        }
        return manager;
    }

    private static string Info(PointsManager manager)
    {
        return manager.information.GetComponent<TextMeshProUGUI>().text;
    }

    private static int PathLength(PointsManager manager)
    {
        // Token starts with "*" for the path sprite, so a target lying on the route ("*X") is
        // counted too.
        return Enumerable.Range(0, manager.canvas.transform.childCount).Count(id => Program.Token(manager, id).StartsWith("*"));
    }

    [Fact]
    public void StartBuildsTheGridWithWallsInTheFirstAndLastColumn()
    {
        PointsManager manager = Run("click 23", "find");
        Assert.Equal(9 * 22, manager.canvas.transform.childCount);
        for (int id = 0; id < 9 * 22; id++)
        {
            // Columns 0 and 21 are the only cells expected to stay "."; for example, id 22 is
            // column 0 and id 43 is column 21.
            bool edge = id % 22 == 0 || id % 22 == 21;
            Assert.Equal(edge, Program.Token(manager, id) == ".");
        }
    }

    [Fact]
    public void ClickPlacesTheRobotAndASecondClickMovesIt()
    {
        PointsManager manager = Run("click 25", "click 30", "find");
        Assert.Equal("R", Program.Token(manager, 30));
        // The old robot cell now shows the step count from cell 30, which is five columns away.
        Assert.Equal("5", Program.Token(manager, 25));
    }

    [Fact]
    public void TargetModeKeepsOnlyOneTarget()
    {
        PointsManager manager = Run("mode", "click 150", "click 151");
        Assert.Equal(".", Program.Token(manager, 150));
        Assert.Equal("X", Program.Token(manager, 151));
    }

    [Fact]
    public void ShiftClickDrawsAWallAndShiftCtrlClickClearsIt()
    {
        PointsManager manager = Run("click 70", "click 71 shift", "find");
        Assert.Equal("#", Program.Token(manager, 71));
        Program.Handle(manager, "click 71 shift ctrl");
        Program.Handle(manager, "find");
        // The cleared wall takes step 1, since it sits right next to the robot at 70.
        Assert.Equal("1", Program.Token(manager, 71));
    }

    [Fact]
    public void FindMarksTheShortestRouteRoundAWall()
    {
        // Walls fill rows 0 to 3 of column 6, so the route goes down three rows, right seven
        // columns and up three, through cell 94: that is 13 marked cells, the target included.
        PointsManager manager = Run("click 25", "mode", "click 32", "click 6 shift", "click 28 shift", "click 50 shift", "click 72 shift", "find");
        Assert.Equal("", Info(manager));
        Assert.Equal("*X", Program.Token(manager, 32));
        Assert.StartsWith("*", Program.Token(manager, 94));
        Assert.Equal(13, PathLength(manager));
    }

    [Fact]
    public void GridOffBlanksTheStepNumbersAndGridOnShowsThem()
    {
        PointsManager manager = Run("click 25", "mode", "click 150", "grid off", "find");
        Assert.Equal(".", Program.Token(manager, 24));
        // Robot at 25 (row 1, column 3) and target at 150 (row 6, column 18) give 5 + 15 = 20
        // steps.
        Assert.Equal(20, PathLength(manager));
        Program.Handle(manager, "grid on");
        Program.Handle(manager, "find");
        Assert.Equal("1", Program.Token(manager, 24));
    }

    [Fact]
    public void SizeRebuildsAnEmptyGridWithAnEvenColumnCount()
    {
        PointsManager manager = Run("click 25", "mode", "click 150", "click 71 shift", "size 30");
        Assert.Equal(12, manager.rows);
        Assert.Equal(30, manager.colums);
        Assert.Equal(12 * 30, manager.canvas.transform.childCount);
        Assert.All(Enumerable.Range(0, 12 * 30), id => Assert.Equal(".", Program.Token(manager, id)));
        Program.Handle(manager, "mode");
        Program.Handle(manager, "click 31");
        Program.Handle(manager, "find");
        // Cells 31 and 71 are one row and ten columns apart in the 30-column grid, giving 11.
        Assert.Equal("11", Program.Token(manager, 71));
    }

    [Theory]
    [InlineData("Робот не найден", "find")]
    [InlineData("Цель не найдена", "click 25", "find")]
    [InlineData("Цель не найдена", "click 25", "mode", "click 25", "find")]
    [InlineData("Путь невозможен", "click 25", "mode", "click 150", "click 149 shift", "click 151 shift", "click 128 shift", "click 172 shift", "find")]
    [InlineData("Данные не введены", "click 25", "size")]
    [InlineData("Введено не число", "click 25", "size abc")]
    [InlineData("Размер должен быть больше нуля", "click 25", "size -5")]
    public void ErrorsShowTheirMessageAndLeaveTheGrid(string message, params string[] lines)
    {
        PointsManager manager = Run(lines);
        Assert.Equal(message, Info(manager));
        // On each error the cell count stays 9 * 22.
        Assert.Equal(9 * 22, manager.canvas.transform.childCount);
    }

    [Fact]
    public void ShiftClickLeavesTheRobotAndTheTarget()
    {
        PointsManager manager = Run("click 25", "click 25 shift", "mode", "click 150", "click 150 shift");
        Assert.Equal("R", Program.Token(manager, 25));
        Assert.Equal("X", Program.Token(manager, 150));
    }
}
