/*
 * A modal editor for a table of percent/value pairs, checked for ordering before they are returned
 * to the caller. The main constructor loads rows from a sorted dictionary, flags the keys that
 * HYSYSObjectHelper.CheckOrder returns, and pads the table to at least five rows. Key, focus and
 * text handlers filter what the user types into the cells. Ok_Click runs DataIsOk to re-check the
 * whole table and refresh each row's IsError flag. Only then does it build ReturnValues and close;
 * isOkClicked and IsCloseButtonClick tell the caller how the window was left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;


namespace P2Objects
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The parameter must be the text "True" or "False", because Boolean.Parse throws on null
        /// or any other string. A match gives Visible; a mismatch gives Hidden, which still
        /// reserves layout space, unlike Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool refVal = Boolean.Parse(parameter as string);
            return ((bool)value == refVal) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter only works one way, from source to target; a two-way binding on it
            // would throw here.
            throw new NotImplementedException();
        }
    }

    public class BoolToRedConverter : IValueConverter
    {
        /// <summary>
        /// Value must be a non-null bool, or the cast throws. True gives a red brush and false
        /// gives black, and a new brush is made on each call.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(bool)value)
            {
                return new SolidColorBrush(Colors.Black);
            }
            else
            {
                return new SolidColorBrush(Colors.Red);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// One table row. Its fields are dependency properties, so when DataIsOk changes IsError on an
    /// existing row, any binding to that row sees the change.
    /// </summary>
    public class AssayData : DependencyObject
    {
        public AssayData(string percent, string propertyVal, bool isError)
        {
            Percent = percent;
            PropertyValue = propertyVal;
            IsError = isError;
        }

        public AssayData()
        {
        }

        public static readonly DependencyProperty PercentProperty =
            DependencyProperty.Register("Percent", typeof(string), typeof(AssayData), new UIPropertyMetadata(null));

        public string Percent
        {
            get { return (string)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }

        public static readonly DependencyProperty PropertyValueProperty =
            DependencyProperty.Register("PropertyValue", typeof(string), typeof(AssayData), new UIPropertyMetadata(null));

        public string PropertyValue
        {
            get { return (string)GetValue(PropertyValueProperty); }
            set { SetValue(PropertyValueProperty, value); }
        }

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(AssayData), new UIPropertyMetadata(false));

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }
    }

    public partial class AssayInputCheckTable : Window
    {
        #region Public Property

        /// <summary>
        /// An ObservableCollection, so Insert, Add and Remove in the click handlers reach the bound
        /// list as they happen.
        /// </summary>
        private ObservableCollection<AssayData> _AssayDataCollection = new ObservableCollection<AssayData>();

        public ObservableCollection<AssayData> AssayDataCollection
        {
            get { return _AssayDataCollection; }
        }


        /// <summary>
        /// Set only by Ok_Click just before it calls Close. OnClosing reads it to tell an OK exit
        /// from any other close.
        /// </summary>
        public bool isOkClicked = false;

        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.Register("PropertyName", typeof(string), typeof(AssayInputCheckTable), new UIPropertyMetadata(null));

        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        /// <summary>
        /// Stays null until Ok_Click sets it, and the "Yes, leave anyway" path sets it back to
        /// null.
        /// </summary>
        public Dictionary<double, double> ReturnValues { get; set; }

        public bool IsCloseButtonClick { get; set; }

        /// <summary>
        /// The row whose Percent matched the text when a TextBox got focus. TextBox_LostFocus
        /// restores that row's Percent if the user typed a duplicate.
        /// </summary>
        private AssayData _AssayData;

        private bool _IsIncrease;
        #endregion
        #region USF
        /// <summary>
        /// Cell text captured on GotFocus. The LostFocus and TextChanged handlers revert to it.
        /// </summary>
        private string originStr = string.Empty;
        public AssayInputCheckTable()
        {
            this.InitializeComponent();
        }

        public AssayInputCheckTable(SortedDictionary<double, double> values, string propertyName, bool isIncrease)
        {
            // With null or empty values the constructor returns before InitializeComponent, so no
            // rows, name or title are set.
            if (values == null || values.Count == 0)
                return;

            this.InitializeComponent();
            PropertyName = propertyName;
            if (string.IsNullOrEmpty(propertyName))
            {
                PropertyName = "Property";
            }
            ThisWin.Title = Common.P2Globalization.GetString("Pro2AssayCheck");

            // The keys in this list are the ones marked as errors in the loop below; _IsIncrease
            // is kept so DataIsOk can repeat the same check later.
            List<double> errorValues = HYSYSObjectHelper.CheckOrder(values, isIncrease);

            _IsIncrease = isIncrease;


            foreach (var oneValue in values)
            {
                if (errorValues.Contains(oneValue.Key))
                {
                    AssayDataCollection.Add(new AssayData(oneValue.Key.ToString(), oneValue.Value.ToString(), true));


                }
                else
                {
                    AssayDataCollection.Add(new AssayData(oneValue.Key.ToString(), oneValue.Value.ToString(), false));
                }

            }
            // Pads with blank rows up to five. For example, three loaded pairs get 5 - 3 = 2 blank
            // rows. Blank rows are skipped by DataIsOk and Ok_Click.
            if (AssayDataCollection.Count < 5)
            {
                int i = 5 - AssayDataCollection.Count;
                for (int k = 0; k < i; k++)
                {
                    AssayDataCollection.Add(new AssayData() { Percent = "", IsError = false, PropertyValue = "" });
                }
            }

        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Only top-row digits, numpad digits and the two period keys pass, and only with no
            // modifier held, so Shift+digit is blocked. Any other key sets Handled.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || (e.Key == Key.OemPeriod || e.Key == Key.Decimal))
            {
                if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None)
                {
                    e.Handled = false;

                }
                else
                {
                    e.Handled = true;
                }
            }


            else
                e.Handled = true;

            if (textBox != null)
                if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
                {
                    // A second decimal point is refused once the cell text already holds one.
                    if (textBox.Text.IndexOf(".") > -1)
                    {
                        e.Handled = true;
                    }

                }
        }

        private void addData_Click(object sender, RoutedEventArgs e)
        {
            int tmpInt;
            // Text that doesn't parse leaves tmpInt at 0, so nothing is added.
            int.TryParse(numText.Text.Trim(), out tmpInt);
            AssayData currentItem = assayListView.SelectedItem as AssayData;
            if (currentItem != null)
            {
                int ind = AssayDataCollection.IndexOf(currentItem);
                for (int i = 0; i < tmpInt; i++)
                {
                    // Inserting at ind + i + 1 puts the new rows right after the selected row, in
                    // order. For example, with the selected row at index 2 and a count of 3, blank
                    // rows go in at 3, 4 and 5.
                    AssayDataCollection.Insert(ind + i + 1, new AssayData() { Percent = "", IsError = false, PropertyValue = "" });
                }

            }
            else
            {
                for (int i = 0; i < tmpInt; i++)
                {
                    AssayDataCollection.Add(new AssayData() { Percent = "", IsError = false, PropertyValue = "" });
                }
            }
        }


        #region other function

        /// <summary>
        /// Rows with both cells blank are ignored. A row with only one cell filled makes the result
        /// false. Text that fails TryParse counts as 0. TextBox_LostFocus reverts a typed duplicate;
        /// two percents that differ as text but parse to the same number make the result false.
        /// </summary>
        private bool DataIsOk()
        {
            bool dataIsInput = true;
            // Parsed pairs are collected here. A second row that parses to a percent already
            // present makes the result false.
            SortedDictionary<double, double> tmpDic = new SortedDictionary<double, double>();
            foreach (var item in AssayDataCollection)
            {
                double key = -1;
                double val = -1;
                if (!string.IsNullOrEmpty(item.Percent) && !string.IsNullOrEmpty(item.PropertyValue))
                {
                    double.TryParse(item.Percent, out key);
                    double.TryParse(item.PropertyValue, out val);
                    if (tmpDic.ContainsKey(key))
                        dataIsInput = false;
                    else
                        tmpDic.Add(key, val);
                }
                else if (!string.IsNullOrEmpty(item.Percent) && string.IsNullOrEmpty(item.PropertyValue))
                {
                    dataIsInput = false;//控制有空，导致无法进行转换的情况
                }
                else if (string.IsNullOrEmpty(item.Percent) && !string.IsNullOrEmpty(item.PropertyValue))
                {
                    dataIsInput = false;//控制有空，导致无法进行转换的情况
                }
            }
            // Runs only when at least one row is complete. The loop below rewrites IsError on
            // every row, including blank rows, whose empty Percent parses to 0.
            if (tmpDic.Count > 0)
            {
                List<double> list = HYSYSObjectHelper.CheckOrder(tmpDic, _IsIncrease);
                if (list != null && list.Count > 0)
                {
                    dataIsInput = false;
                }
                foreach (var item in AssayDataCollection)
                {
                    double percent;
                    double.TryParse(item.Percent, out percent);
                    if (list != null && list.Contains(percent))
                    {
                        item.IsError = true;
                    }
                    else
                    {
                        item.IsError = false;
                    }
                }

            }
            return dataIsInput;


        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // DataIsOk has just refreshed every row's IsError flag, so answering "No" leaves the
            // window open with the flags current.
            if (!DataIsOk())
            {
                MessageBoxResult messageBoxResult = MessageBox.Show("Data still have issues,are you sure to leave now? \n " +
                  " Click \"No\" to check again,or click \"Yes\", the data will not be converted.", "Pro/II  Converter", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    ReturnValues = null;
                    isOkClicked = true;
                    this.Close();
                }

            }
            else
            {
                // DataIsOk returned true here, so no two filled rows parse to the same percent,
                // and Add cannot meet a duplicate key.
                ReturnValues = new Dictionary<double, double>();
                foreach (var item in AssayDataCollection)
                {
                    double key = -1;
                    double val = -1;
                    if (!string.IsNullOrEmpty(item.Percent) && !string.IsNullOrEmpty(item.PropertyValue))
                    {
                        double.TryParse(item.Percent, out key);
                        double.TryParse(item.PropertyValue, out val);
                        ReturnValues.Add(key, val);
                    }
                }
                // With fewer than three filled rows the warning shows and the handler returns
                // without closing, and ReturnValues keeps what was built.
                if (ReturnValues.Count <= 2)
                {
                    MessageBox.Show("At least two points are required, please check again!", "Pro/II  Converter", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);

                    return;
                }
                isOkClicked = true;
                this.Close();
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            AssayData currentItem = assayListView.SelectedItem as AssayData;
            if (currentItem != null)
            {
                AssayDataCollection.Remove(currentItem);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Any close that doesn't come through Ok_Click, such as the title-bar button, sets
            // IsCloseButtonClick.
            if (!isOkClicked)
                IsCloseButtonClick = true;
            base.OnClosing(e);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tmpTextBox = sender as TextBox;
            if (string.IsNullOrEmpty(tmpTextBox.Text))
                return;
            int num = 0;
            foreach (var item in AssayDataCollection)
            {
                // The count covers every row whose Percent equals the typed text. Two or more
                // matches mean the percent is duplicated, so both the box and the remembered row
                // go back to the text held at focus.
                if (tmpTextBox.Text == item.Percent)
                {
                    num++;
                }
            }
            if (num >= 2)
            {
                tmpTextBox.Text = originStr;
                _AssayData.Percent = originStr;
            }

        }

        #endregion

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            originStr = (sender as TextBox).Text;
            // If several rows hold the same text, as blank rows do, the last match in the
            // collection wins.
            foreach (var item in AssayDataCollection)
            {
                if (originStr == item.Percent)
                {
                    _AssayData = item;

                }
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tmpTextBox = sender as TextBox;
            if (tmpTextBox == null)
                return;
            try
            {
                // Any text double.Parse rejects, under the current culture, reverts to the
                // focus-time text. That includes empty text, so a cell that held a value at focus
                // can't be left blank by editing.
                double.Parse(tmpTextBox.Text);
            }
            catch (Exception)
            {

                tmpTextBox.Text = originStr;
            }


        }
        private void SetDeleteButtonStatus()
        {
            // Returns quietly if the list isn't built yet; the Loaded handler calls this again
            // once it is.
            if (assayListView == null)
                return;
            if (assayListView.SelectedItem == null)
                this.DeletePoint.IsEnabled = false;
            else
                this.DeletePoint.IsEnabled = true;
        }
        private void assayListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetDeleteButtonStatus();
        }

        private void ThisWin_Loaded(object sender, RoutedEventArgs e)
        {
            SetDeleteButtonStatus();
        }



        #endregion

    }
}
