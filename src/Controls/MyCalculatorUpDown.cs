using System.Reflection;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace Prinebex.Features.Controls
{
    public class MyCalculatorUpDown : CalculatorUpDown
    {
        private const string PART_Calculator = "PART_Calculator";
        private const string ProcessCalculatorButton = "ProcessCalculatorButton";

        private Calculator _calculator;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The handler is detached from the previous template's calculator, so reapplying the
            // template does not leave the old part with a stale subscription.
            if (_calculator != null)
            {
                _calculator.KeyDown -= CalculatorOnKeyDown;
            }
            _calculator = GetTemplateChild(PART_Calculator) as Calculator;
            if (_calculator != null)
            {
                _calculator.KeyDown += CalculatorOnKeyDown;
                // The built-in command bindings are replaced so that button clicks go through
                // ExecuteCalculatorButtonClick first.
                _calculator.CommandBindings.Clear();
                _calculator.CommandBindings.Add(new CommandBinding(CalculatorCommands.CalculatorButtonClick, ExecuteCalculatorButtonClick));
            }
        }

        /// <summary>
        /// KeyDown event handler on the Calculator object
        /// </summary>
        /// <param name="sender">Object where the event handler is attached</param>
        /// <param name="keyEventArgs">Event Arguments</param>
        private void CalculatorOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Return)
            {
                SetValue();
            }
        }

        /// <summary>
        /// CalculatorButtonClick execute handler, called when any of the calculator buttons are clicked.
        /// </summary>
        /// <param name="sender">Source obejct</param>
        /// <param name="e">Event arguments</param>
        private void ExecuteCalculatorButtonClick(object sender, ExecutedRoutedEventArgs e)
        {
            //Command Invoked when one of Calculator buttons is clicked.
            // The calculator's private button processing is invoked by reflection to keep the
            // normal calculator behaviour. This depends on a method with that exact name existing
            // on the Calculator type.
            _calculator.GetType().GetTypeInfo().GetDeclaredMethod(ProcessCalculatorButton).Invoke(_calculator, new object[] { e.Parameter });
            // Equal is taken after processing, when the display shows the result.
            if ((Calculator.CalculatorButtonType)e.Parameter == Calculator.CalculatorButtonType.Equal)
            {
                SetValue();
            }
        }

        private void SetValue()
        {
            // Text that cannot be parsed under the current culture leaves Value unchanged.
            if (decimal.TryParse(_calculator.DisplayText, out var number)) 
                Value = number;
        }
    }
}
