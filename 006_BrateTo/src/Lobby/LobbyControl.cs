/*
 * A templated lobby control that builds its game table in code once its template is applied,
 * adding two text columns and two check-box columns that each bind to a property of the row item.
 * It also raises a join-game request for callers, carrying a Direction value inside
 * DataRoutedEventArgs.
 */
using System.Windows;
using System.Windows.Controls;
using BrateTo.Common;
using BrateTo.OkeyControl.Enumerations;
using System.Windows.Data;

namespace BrateTo.Lobby
{
    public class LobbyControl : Control
    {
        internal const string ElementGameDataGridName = "ElementGameDataGrid";
        internal DataGrid ElementGameDataGrid { get; set; }

        public LobbyControl()
        {
            DefaultStyleKey = typeof(LobbyControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain a DataGrid with this name, because the `as` cast yields
            // null otherwise and the next line then throws.
            ElementGameDataGrid = GetTemplateChild(ElementGameDataGridName) as DataGrid;
            ElementGameDataGrid.ColumnWidth = DataGridLength.Auto;
            ElementGameDataGrid.MaxWidth = 500;
            this.InitColumns();
        }

        private void InitColumns()
        {
            // Each binding path is resolved against the row's item, so items need Name, Points,
            // Esli and Renkli properties.
            ElementGameDataGrid.Columns.Add(this.CreateTextColumn("Game", "Name"));
            ElementGameDataGrid.Columns.Add(this.CreateTextColumn("Points", "Points"));
            ElementGameDataGrid.Columns.Add(this.CreateCheckBoxColumn("Esli", "Esli"));
            ElementGameDataGrid.Columns.Add(this.CreateCheckBoxColumn("Renkli", "Renkli"));
        }

        private DataGridTextColumn CreateTextColumn(string header, string path)
        {
            DataGridTextColumn txtCol = new DataGridTextColumn();
            txtCol.Header = header;
            txtCol.Binding = new Binding(path);
            return txtCol;
        }

        private DataGridCheckBoxColumn CreateCheckBoxColumn(string header, string path)
        {
            DataGridCheckBoxColumn chkCol = new DataGridCheckBoxColumn();
            chkCol.Header = header;
            chkCol.Binding = new Binding(path);
            return chkCol;
        }

        public event RoutedEventHandler RequestJoinGame;
        /// <summary>
        /// The caller's sender is passed on rather than this control, and nothing happens when no
        /// handler is attached.
        /// </summary>
        public void OnRequestJoinGame(object sender, Direction d)
        {
            if (this.RequestJoinGame != null) this.RequestJoinGame(sender, new DataRoutedEventArgs(d));
        }
    }
}
