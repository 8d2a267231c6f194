/*
 * Splits one activation code across four five-character text boxes and keeps them in step with the
 * two-way bindable ActivationCode property. Typing, deleting or pasting in a box rebuilds the
 * dash-joined code. Setting the property from outside runs OnActivationCodeChanged, which splits
 * the new value back into the boxes. The _isInternalyUpdating flag stops the control's own writes
 * from being split again. Key and text-change handlers move focus and caret between neighbouring
 * boxes, so the four boxes behave like one field.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Enterprise.Common;

using Ui.Mmc.Implementation.Nodes.Licensing.Services;

namespace Ui.Mmc.Implementation.Nodes.Licensing.View
{
    public sealed partial class ActivationCodeControl
    {
        #region "Methods Region"

        public ActivationCodeControl()
        {
            // InitializeComponent must run first because it creates Part1 to Part4.
            // WireEventHandlers then loops over _parts, so the array has to be filled before it is
            // called.
            InitializeComponent();

            _parts = new[] { Part1, Part2, Part3, Part4 };

            WireEventHandlers();
        }

        #endregion

        #region "Properties Region"

        public string ActivationCode
        {
            get { return GetValue(ActivationCodeProperty).ToString(); }
            set { SetValue(ActivationCodeProperty, value); }
        }

        #endregion

        #region "Data Region"

        /// <summary>
        /// Registered with an empty-string default and BindsTwoWayByDefault, so a binding without
        /// an explicit Mode still writes typed text back to its source; every change is routed
        /// through OnActivationCodeChanged.
        /// </summary>
        public static readonly DependencyProperty ActivationCodeProperty =
            DependencyProperty.Register("ActivationCode", typeof(string), typeof(ActivationCodeControl), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActivationCodeChanged));

        /// <summary>
        /// Set only for the duration of UpdateActivationCode; while true, OnActivationCodeChanged
        /// ignores the change instead of rewriting the boxes the user is typing in.
        /// </summary>
        private bool _isInternalyUpdating = false;
        private readonly TextBox[] _parts;
        /// <summary>
        /// Four parts of five characters; MoveCarretToEnd and the Right and TextChanged checks all
        /// compare the caret against the part length of 5.
        /// </summary>
        private const int ActivationCodePartsCount = 4, ActivationCodePartLength = 5;
        /// <summary>
        /// The static field shares its type's name, so ActivationCodeUtils.X calls in this class go
        /// to this shared instance built with 4 and 5.
        /// </summary>
        private static readonly ActivationCodeUtils ActivationCodeUtils = new ActivationCodeUtils(ActivationCodePartsCount, ActivationCodePartLength);

        #endregion

        #region "Event Handling Region"

        private void WireEventHandlers()
        {
            foreach(TextBox part in _parts)
            {
                DataObject.AddPastingHandler(part, OnPaste);

                part.TextChanged += OnPartTextChanged;
                part.PreviewKeyDown += OnPreviewPartKeyDown;
                part.PreviewTextInput += OnPreviewPartTextInput;
            }
        }

        private static void OnActivationCodeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            var self = (ActivationCodeControl)sender;
            if(self._isInternalyUpdating)
            {
                return;
            }

            // The split result is read at indexes 0 to 3, so it must hold at least four entries
            // for any string, including the empty default.
            string[] activationCodeParts = ActivationCodeUtils.SplitTextIntoParts((string)eventArgs.NewValue);
            
            self.Part1.Text = activationCodeParts[0];
            self.Part2.Text = activationCodeParts[1];
            self.Part3.Text = activationCodeParts[2];
            self.Part4.Text = activationCodeParts[3];
        }

        private void OnPreviewPartTextInput(object sender, TextCompositionEventArgs eventArgs)
        {
            bool isTextValid = ActivationCodeUtils.IsActivationCodePartValid(eventArgs.Text);
            if(!isTextValid)
            {
                // Marking the event handled drops the typed characters, so a box never receives
                // text that fails IsActivationCodePartValid.
                eventArgs.Handled = true;
            }
        }

        private void OnPreviewPartKeyDown(object sender, KeyEventArgs eventArgs)
        {
            TextBox currentTextBox = GetCurrentPart(sender);
            switch(eventArgs.Key)
            {
                case Key.Left:
                {
                    // Left at caret 0 jumps to the end of the previous box; on Part1
                    // GetPreviousPart returns Part1 itself, so focus stays put.
                    if(currentTextBox.SelectionStart == 0)
                    {
                        TextBox previousTextBox = GetPreviousPart(sender);
                        FocusPart(currentTextBox, previousTextBox);
                        MoveCarretToEnd(previousTextBox);
                        eventArgs.Handled = true;
                    }
                    break;
                }

                case Key.Right:
                {
                    // The caret can reach index 5 only when the box holds at least five
                    // characters, so Right jumps ahead only out of a filled part.
                    if(currentTextBox.SelectionStart == ActivationCodePartLength)
                    {
                        TextBox nextTextBox = GetNextPart(sender);
                        FocusPart(currentTextBox, nextTextBox);
                        MoveCarretToStart(nextTextBox);
                        eventArgs.Handled = true;
                    }
                    break;
                }

                case Key.Back:
                {
                    // Backspace in an empty box at caret 0 moves to the previous box and raises a
                    // synthetic Back KeyDown there, then swallows the original key.
                    if(currentTextBox.SelectionStart == 0 && currentTextBox.Text.IsNullOrWhiteSpace())
                    {
                        TextBox previousTextBox = GetPreviousPart(sender);
                        FocusPart(currentTextBox, previousTextBox);
                        MoveCarretToEnd(previousTextBox);
                        previousTextBox.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(previousTextBox), 0, Key.Back) { RoutedEvent = KeyDownEvent });
                        eventArgs.Handled = true;
                    }
                    break;
                }
            }
        }

        private void OnPartTextChanged(object sender, TextChangedEventArgs eventArgs)
        {
            // The code is rebuilt on every change before any focus move, so the bound property
            // always reflects all four boxes.
            UpdateActivationCode();

            TextBox currentTextBox = GetCurrentPart(sender);
            // Example: typing the fifth character in Part2 leaves the caret at 5, so focus moves
            // to Part3. In Part4 the next part is Part4 itself.
            if(currentTextBox.SelectionStart == ActivationCodePartLength)
            {
                TextBox nextTextBox = GetNextPart(sender);
                FocusPart(currentTextBox, nextTextBox);
                MoveCarretToEnd(nextTextBox);
            }
        }

        private void UpdateActivationCode()
        {
            _isInternalyUpdating = true;

            try
            {
                ActivationCode = Part1.Text + "-" + Part2.Text + "-" + Part3.Text + "-" + Part4.Text;
            }
            finally
            {
                _isInternalyUpdating = false;
            }
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs eventArgs)
        {
            // Non-text data returns without setting Handled, so the default paste goes ahead.
            if(!eventArgs.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                return;
            }

            // This set runs OnActivationCodeChanged with the flag clear, so the pasted text is
            // split across all four boxes instead of landing in one. Each box's TextChanged then
            // rebuilds the code under the flag.
            ActivationCode = eventArgs.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
            
            FocusPart(Part1, Part4);
            MoveCarretToEnd(Part4);
            
            eventArgs.Handled = true;
        }

        #endregion

        private TextBox GetCurrentPart(object sender)
        {
            // Single throws if the sender is not one of the four parts.
            return _parts.Single(part => part == sender);
        }

        private TextBox GetPreviousPart(object sender)
        {
            TextBox currentTextBox = GetCurrentPart(sender);
            int currentPartIndex = Array.IndexOf(_parts, currentTextBox);
            return currentPartIndex > 0 ? _parts[currentPartIndex - 1] : currentTextBox;
        }

        private TextBox GetNextPart(object sender)
        {
            TextBox currentTextBox = GetCurrentPart(sender);
            int currentPartIndex = Array.IndexOf(_parts, currentTextBox);
            // With 4 parts the last index is 3, so Part4 maps to itself rather than running past
            // the array.
            return currentPartIndex >= ActivationCodePartsCount-1 ? currentTextBox : _parts[currentPartIndex + 1];
        }

        private void FocusPart(IInputElement currentPart, IInputElement partToFocus)
        {
            // Focus is set to the current part first, then to the target, both within this
            // control's focus scope.
            FocusManager.SetFocusedElement(this, currentPart);
            FocusManager.SetFocusedElement(this, partToFocus);
        }

        private static void MoveCarretToStart(TextBox textBox)
        {
            textBox.SelectionStart = 0;
        }

        private static void MoveCarretToEnd(TextBox textBox)
        {
            textBox.SelectionStart = ActivationCodePartLength;
        }
    }
}
