// Stand-in for the table view UI package: a data source interface, a cell, and a view that asks
// its data source for rows, heights and cells.
using System.Collections.Generic;
using UnityEngine;

public interface ITableViewDataSource
{
    int GetNumberOfRowsForTableView(TableView tableView);
    float GetHeightForRowInTableView(TableView tableView, int row);
    TableViewCell GetCellForRowInTableView(TableView tableView, int row);
}

public class TableViewCell : MonoBehaviour
{
}

public class TableView : MonoBehaviour
{
    public ITableViewDataSource dataSource;

    /// <summary>Asks the data source again for every row: its height and its cell.</summary>
    public List<TableViewCell> ReloadData()
    {
        var cells = new List<TableViewCell>();
        if (dataSource == null)
        {
            return cells;
        }
        int rows = dataSource.GetNumberOfRowsForTableView(this);
        float y = 0;
        for (int row = 0; row < rows; row++)
        {
            float height = dataSource.GetHeightForRowInTableView(this, row);
            TableViewCell cell = dataSource.GetCellForRowInTableView(this, row);
            if (cell != null)
            {
                cell.transform.SetParent(transform, false);
                cell.transform.localPosition = new Vector3(0, -y, 0);
                cells.Add(cell);
            }
            y += height;
        }
        return cells;
    }
}
