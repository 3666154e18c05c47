/*
 * Fetches the open document's mass properties as one text block, formatted with the decimal places
 * and linear units picked by the given MassProperties' selected indexes, and lays it out as a WPF
 * flow-document Table with one padded cell per line. The constructor fetches and splits the text;
 * the static BuildTable does the layout and accepts any string array. When the document reports no
 * mass properties, PropertyTable stays null.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace eDrawings
{
    public class MassPropertiesData : INotifyPropertyChanged
    {
        private IEdw.IEdw_Doc theDoc;
        private IEdw.IEdw_MassProperties edwMassProps;

        public Table PropertyTable { get; set; }

        public MassPropertiesData(IEdw.IEdw_Doc doc, MassProperties massprops)
        {
            theDoc = doc;
            this.edwMassProps = theDoc.GetMassProperties();
            if (edwMassProps.HasMassProperties)
            {
                //get properties from document involved
                string[] propertystring = this.edwMassProps.GetMassProperties(massprops.decimalPlaces.SelectedIndex, massprops.linearunits.SelectedIndex).Split('\n');
                // Splitting on '\n' alone leaves a trailing '\r' on each line of CRLF text, which
                // BuildTable does not strip.
                this.PropertyTable = BuildTable(propertystring);
            }
        }

        /// <summary>
        /// Builds a Table object with one row per non-empty property line.
        /// </summary>
        public static Table BuildTable(string[] listproperties)
        {
            Table table = new Table();
            TableRowGroup rowgroup = new TableRowGroup();
            table.RowGroups.Add(rowgroup);

            for (int i = 0; i < listproperties.Count(); i++)
            {
                //add each property string into the table as its own row
                string property = listproperties[i];
                // Example: "Mass\r\n\r\nVolume" splits into "Mass\r", "\r" and "Volume"; the lone
                // "\r" is skipped, giving two rows, and "Mass\r" keeps its trailing '\r'.
                if (!string.IsNullOrEmpty(property) && property != "\r" && property != "\n")
                {
                    TableRow row = new TableRow();
                    rowgroup.Rows.Add(row);
                    Paragraph propertyparagraph = new Paragraph();
                    propertyparagraph.Inlines.Add(new Run(property));
                    TableCell cell = new TableCell(propertyparagraph);
                    cell.Padding = new Thickness(4);
                    row.Cells.Add(cell);
                }
            }
            return table;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
