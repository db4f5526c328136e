/*
 * Shows a custom message dialog through static Show and ShowWithoutBreak overloads, either modal
 * or modeless. Each overload builds a new window into the shared static _messageBox and then calls
 * SetVisibilityOfButtons and SetImageOfMessageBox. Both helpers work on that static field, so they
 * must run after it is assigned. Button_Click stores the chosen button in the static _result, and
 * the modal overloads read it once ShowDialog returns. Message text can be plain, a list placed
 * between two texts, or a sequence of MessagePart runs with bold, underline or links.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Diagnostics;

namespace ImportJPK.Windows
{
    public partial class MessageWindow : Window
    {
        /// <summary>
        /// One dialog is tracked at a time. Every Show overload replaces this reference, and
        /// Button_Click closes its own window and clears it.
        /// </summary>
        private static MessageWindow _messageBox;
        /// <summary>
        /// This value is shared by all overloads and is reset to No by every new dialog, so a
        /// window closed without a button returns No.
        /// </summary>
        private static MessageBoxResult _result = MessageBoxResult.No;

        public MessageWindow()
        {
            InitializeComponent();
            _result = MessageBoxResult.No;
        }

        #region MessageBox show
        /// <summary>
        /// Maps the message type to a button set and icon, then forwards to the four- or
        /// five-argument overload; for example, Error gives an OK button with the error icon. A
        /// type that matches no case returns No without showing any window.
        /// </summary>
        public static MessageBoxResult Show(string caption, string msg, MessageBoxType type)
        {
            switch (type)
            {
                case MessageBoxType.ConfirmationWithYesNo:
                    {
                        return Show(caption, msg, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    }
                case MessageBoxType.ConfirmationWithYesNoCancel:
                    {
                        return Show(caption, msg, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    }
                case MessageBoxType.Information:
                    {
                        return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                case MessageBoxType.Error:
                    {
                        return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                case MessageBoxType.Warning:
                    {
                        return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                // This is the only case that passes the type on, so the five-argument overload
                // also reveals CheckKontrahenciGrid.
                case MessageBoxType.CheckKontrahenciWindow:
                    {
                        return Show(caption, msg, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxType.CheckKontrahenciWindow);
                    }
                default:
                    {
                        return MessageBoxResult.No;
                    }
            }
        }

        public static MessageBoxResult Show(string msg, MessageBoxType type)
        {
            return Show(string.Empty, msg, type);
        }

        public static MessageBoxResult Show(string msg)
        {
            return Show(string.Empty, msg, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(string caption, string text)
        {
            return Show(caption, text, MessageBoxButton.OK, MessageBoxImage.None);
        }

        /// <summary>
        /// Wyświetla okno, ale kontynuuje wykonywanie kodu (nie przerywa funkcji)
        /// </summary>
        public static MessageBoxResult ShowWithoutBreak(string caption, string text)
        {
            return ShowWithoutBreak(caption, text, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button)
        {
            return Show(caption, text, button, MessageBoxImage.None);
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, so _result then holds the button pressed. For
        /// example, with YesNo and a click on Yes, Button_Click stores Yes and this method returns
        /// Yes.
        /// </summary>
        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, MessageBoxImage image)
        {
            _messageBox = new MessageWindow
            {
                txtMsg = { Text = text },
                MessageTitle = { Text = caption }
            };
            // Both style helpers act on the static _messageBox, so they must come after the
            // assignment above; called earlier, they would reach null or the previous window.
            SetVisibilityOfButtons(button);
            SetImageOfMessageBox(image);
            _messageBox.ShowDialog();
            return _result;
        }

        /// <summary>
        /// Wyświetla okno, ale kontynuuje wykonywanie kodu (nie przerywa funkcji)
        /// </summary>
        public static MessageBoxResult ShowWithoutBreak(string caption, string text, MessageBoxButton button, MessageBoxImage image)
        {
            _messageBox = new MessageWindow
            {
                txtMsg = { Text = text },
                MessageTitle = { Text = caption }
            };
            SetVisibilityOfButtons(button);
            SetImageOfMessageBox(image);
            // Show() returns at once, so the value returned is No, not the choice made in this
            // window.
            _messageBox.Show();
            return _result;
        }

        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, MessageBoxImage image, MessageBoxType typ)
        {
            _messageBox = new MessageWindow
            {
                txtMsg = { Text = text },
                MessageTitle = { Text = caption }
            };
            // This uses the same flow as the four-argument overload, with one extra step that
            // makes CheckKontrahenciGrid visible only for CheckKontrahenciWindow.
            if (typ == MessageBoxType.CheckKontrahenciWindow)
            {
                _messageBox.CheckKontrahenciGrid.Visibility = Visibility.Visible;
            }
            SetVisibilityOfButtons(button);
            SetImageOfMessageBox(image);
            _messageBox.ShowDialog();
            return _result;
        }

        /// <summary>
        /// Wyświetla okno, ale kontynuuje wykonywanie kodu (nie przerywa funkcji)
        /// </summary>
        public static MessageBoxResult ShowWithoutBreak(string caption, string text, MessageBoxButton button, MessageBoxImage image, MessageBoxType typ)
        {
            _messageBox = new MessageWindow
            {
                txtMsg = { Text = text },
                MessageTitle = { Text = caption }
            };
            if (typ == MessageBoxType.CheckKontrahenciWindow)
            {
                _messageBox.CheckKontrahenciGrid.Visibility = Visibility.Visible;
            }
            SetVisibilityOfButtons(button);
            SetImageOfMessageBox(image);
            _messageBox.Show();
            return _result;
        }

        /// <summary>
        /// Wyświetla okno dialogu z listą
        /// </summary>
        public static MessageBoxResult Show(string caption, string text1, List<string> listItems, string text2, MessageBoxButton button)
        {
            // The list and the second text are made visible only in this overload. No icon helper
            // is called, so the image stays as the window markup defines it.
            _messageBox = new MessageWindow
            {
                txtMsg = { Text = text1 },
                listView = { ItemsSource = listItems, Visibility = Visibility.Visible },
                txtMsg2 = { Text = text2, Visibility = Visibility.Visible},
                MessageTitle = { Text = caption }
            };
            SetVisibilityOfButtons(button);
            _messageBox.ShowDialog();
            return _result;
        }
        #endregion

        #region MessageBox Styles

        /// <summary>
        /// Buttons are only hidden here, never made visible, so each case hides the ones outside
        /// the requested set. Hidden keeps their layout space, so the remaining buttons stay where
        /// they are. Focus goes to No or Cancel where one is offered and to OK otherwise, so
        /// activating the focused button from the keyboard gives the non-confirming answer.
        /// </summary>
        public static void SetVisibilityOfButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OK:
                    _messageBox.btnCancel.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Visibility = Visibility.Hidden;
                    _messageBox.btnYes.Visibility = Visibility.Hidden;
                    _messageBox.btnOk.Focus();
                    break;
                case MessageBoxButton.OKCancel:
                    _messageBox.btnNo.Visibility = Visibility.Hidden;
                    _messageBox.btnYes.Visibility = Visibility.Hidden;
                    _messageBox.btnCancel.Focus();
                    break;
                case MessageBoxButton.YesNo:
                    _messageBox.btnOk.Visibility = Visibility.Hidden;
                    _messageBox.btnCancel.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Focus();
                    break;
                case MessageBoxButton.YesNoCancel:
                    _messageBox.btnOk.Visibility = Visibility.Hidden;
                    _messageBox.btnCancel.Focus();
                    break;
                // Any other value leaves all four buttons visible and sets no focus.
                default:
                    break;
            }
        }

        /// <summary>
        /// Known icons map to a file name that SetImage prefixes with /Graphics/, so Error becomes
        /// /Graphics/Error.png. None or any other value hides the image control instead.
        /// </summary>
        private static void SetImageOfMessageBox(MessageBoxImage image)
        {
            switch (image)
            {
                case MessageBoxImage.Warning:
                    _messageBox.SetImage("Warning.png");
                    break;
                case MessageBoxImage.Question:
                    _messageBox.SetImage("Question.png");
                    break;
                case MessageBoxImage.Information:
                    _messageBox.SetImage("Information.png");
                    break;
                case MessageBoxImage.Error:
                    _messageBox.SetImage("Error.png");
                    break;
                default:
                    _messageBox.img.Visibility = Visibility.Hidden;
                    break;
            }
        }
        #endregion

        #region Bolded Text in Message Box
        /// <summary>
        /// One styled piece of message text. A non-empty Url turns the piece into a link, and
        /// IsBold and IsUnderline are then not applied.
        /// </summary>
        public class MessagePart
        {
            public string Text { get; set; }
            public bool IsBold { get; set; } = false;
            public bool IsUnderline { get; set; } = false;
            public string Url { get; set; } = null;
        }

        // Metoda do budowania wiadomości
        private void BuildMessage(IEnumerable<MessagePart> parts)
        {
            txtMsg.Inlines.Clear();

            foreach (var part in parts)
            {
                // Url must be an absolute URI string. The Uri constructor throws on a relative or
                // malformed one, which stops the whole build at that part.
                if (!string.IsNullOrEmpty(part.Url))
                {
                    // Tworzenie linku
                    var hyperlink = new Hyperlink(new Run(part.Text))
                    {
                        NavigateUri = new Uri(part.Url)
                    };
                    // Clicking the link opens its address through the shell, so the system's
                    // default handler for that scheme is used.
                    hyperlink.RequestNavigate += (s, e) =>
                    {
                        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        });
                    };
                    txtMsg.Inlines.Add(hyperlink);
                }
                else
                {
                    // Zwykły tekst, opcjonalnie pogrubiony lub podkreślony
                    var run = new Run(part.Text);
                    if (part.IsBold) run.FontWeight = FontWeights.Bold;
                    if (part.IsUnderline) run.TextDecorations = TextDecorations.Underline;
                    txtMsg.Inlines.Add(run);
                }
            }
        }

        /// <summary>
        /// Unlike the text overloads, txtMsg.Text is not set here; BuildMessage fills the text
        /// block with runs instead.
        /// </summary>
        public static MessageBoxResult Show(string caption, IEnumerable<MessagePart> messageParts, MessageBoxButton button, MessageBoxImage image)
        {
            _messageBox = new MessageWindow
            {
                MessageTitle = { Text = caption }
            };
            _messageBox.BuildMessage(messageParts);
            SetVisibilityOfButtons(button);
            SetImageOfMessageBox(image);
            _messageBox.ShowDialog();
            return _result;
        }
        #endregion

        #region Events
        /// <summary>
        /// zdarzenie kliknięcia w którykolwiek przycisk
        /// zapisuje wybór
        /// zamyka okno
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Every dialog button shares this handler and is told apart by reference. A sender
            // that matches none of them stores None.
            if (sender == btnOk)
            {
                _result = MessageBoxResult.OK;
            }
            else if (sender == btnYes)
            {
                _result = MessageBoxResult.Yes;
            }
            else if (sender == btnNo)
            {
                _result = MessageBoxResult.No;
            }
            else if (sender == btnCancel)
            {
                _result = MessageBoxResult.Cancel;
            }
            else
            {
                _result = MessageBoxResult.None;
            }

            // Close ends ShowDialog in the waiting Show call, which then returns the _result set
            // just above.
            Close();
            _messageBox = null;
        }
        #endregion

        #region Set MessageBox Image
        private void SetImage(string imageName)
        {
            var uriString = string.Format("/Graphics/{0}", imageName);
            var aUri = new Uri(uriString, UriKind.RelativeOrAbsolute);
            img.Source = new BitmapImage(aUri);
        }
        #endregion
    }
}
