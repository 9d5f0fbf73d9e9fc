/*
 * Holds one adjustment request as the server's JSON gives it, plus the flags the detail page binds
 * to, computed from the date lists, the attachment uri and the status text. CombinedDate is one
 * row of old or new times. CombinedStackTemplateLoader builds the three-column grid that shows
 * such a row by binding to its lower-case names.
 */
namespace LanmeLia.Views.AdjustmentRequest {
    /// <summary>
    /// A request as the detail page shows it (v1/adjustment-request/{id}); lower-case names are the server's.
    /// </summary>
    public class AdjustmentRequestDetail {
        public string id { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        public string photo { get; set; }
        public string StatusType { get; set; }
        public DateTime dateTimeSolicitation { get; set; }
        public string totalSolicited { get; set; }
        public string reason { get; set; }
        public List<CombinedDate> combinedOldDates { get; set; } = new();
        public List<CombinedDate> combinedNewDates { get; set; } = new();
        public string imageUri { get; set; }
        public string userPointAdjustmentStatusStr { get; set; }
        public string disapprovedReason { get; set; }

        /// <summary>
        /// A null list counts as empty, so the old and new blocks hide instead of failing.
        /// </summary>
        public bool HasOldDates => combinedOldDates?.Count > 0;
        public bool isOldDatesEmpty => !HasOldDates;
        public bool HasNewDates => combinedNewDates?.Count > 0;
        public bool isNewDatesEmpty => !HasNewDates;
        public bool ShowAdjustmentDates => HasOldDates || HasNewDates;
        public bool HasAttachment => !string.IsNullOrEmpty(imageUri);
        /// <summary>
        /// The extension check ignores case: "recibo.PDF" counts as a PDF.
        /// </summary>
        public bool DisplayPDFAttachment => HasAttachment && imageUri.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
        public Color AdjustmentStatusColor => RequestData.StatusColor(userPointAdjustmentStatusStr);
        /// <summary>
        /// Only the exact text "Recusado" shows the reason.
        /// </summary>
        public bool ShowDisapprovalReason => userPointAdjustmentStatusStr == "Recusado";
    }

    /// <summary>
    /// One row of clock-ins: its order, the entry and the exit.
    /// </summary>
    public class CombinedDate {
        public string index { get; set; }
        public string entry { get; set; }
        public string exit { get; set; }
    }

    /// <summary>
    /// Builds the row of combinedOldDates/combinedNewDates under the headers "Entradas" and "Saídas".
    /// </summary>
    class CombinedStackTemplateLoader {
        public object[] parentValues;
        public object root;

        public object LoadDataTemplate() {
            // Widths of 1:3:3 give the index one seventh and the entry and exit three sevenths
            // each: a 350-wide grid splits into 50, 150 and 150.
            var grid = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(3, GridUnitType.Star))),
            };
            var indexLabel = new Label();
            // Binding paths must match CombinedDate's lower-case property names.
            indexLabel.SetBinding(Label.TextProperty, new Binding("index"));
            grid.Children.Add(indexLabel);
            // The horizontal margin keeps the entry clear of the index and exit columns.
            var entryLabel = new Label { Margin = new Thickness(16, 0) };
            entryLabel.SetBinding(Label.TextProperty, new Binding("entry"));
            Grid.SetColumn(entryLabel, 1);
            grid.Children.Add(entryLabel);
            var exitLabel = new Label();
            exitLabel.SetBinding(Label.TextProperty, new Binding("exit"));
            Grid.SetColumn(exitLabel, 2);
            grid.Children.Add(exitLabel);
            return grid;
        }
    }
}
