/*
 * Lets the user type a Pix transfer amount as a cents-first currency field and passes it to the
 * parent PixTransferPage taken from the binding context. Each edit is reparsed, its decimal point
 * shifted, capped at the page's maximum and reformatted with two decimals before it is stored.
 */
using LanmeLia.Helpers;
using Microsoft.Maui.Controls;
using System;
using System.Threading.Tasks;

namespace LanmeLia.Views.Benefits.PixTransfer;

public partial class PixAmountView : ContentView
{
   /// <summary>
   /// Set only when the binding context is a PixTransferPage; until then, text changes are ignored.
   /// </summary>
   private PixTransferPage context;

   public PixAmountView()
   {
      InitializeComponent();
   }

   protected override void OnBindingContextChanged()
   {
      base.OnBindingContextChanged();

      if (BindingContext is PixTransferPage page)
      {
         context = page;
      }
   }

   private async void Submit_Clicked(object sender, EventArgs e)
   {
      entry.Unfocus();

      await Task.Delay(100);

      context.StepForward(this, null);
   }

   void TransferAmount_Changed(object sender, TextChangedEventArgs e)
   {
      if (context == null)
      {
         return;
      }

      var newText = e.NewTextValue;
      var oldText = e.OldTextValue;

      if (decimal.TryParse(newText, out decimal value))
      {
         // corrigindo a última casa decimal
         if (string.IsNullOrEmpty(e.OldTextValue))
         {
            // First keystroke fills cents: typing 5 parses as 5 and becomes 0.05.
            value /= 100;
         }
         else
         {
            // A typed digit shifts left, so 0.051 becomes 0.51; a deletion shifts right, so 0.5
            // becomes 0.05.
            if (Utils.DecimalDigits(value) > 2 && !Utils.IsDeletion(e))
            {
               value *= 10;
            }
            else if (Utils.DecimalDigits(value) < 2 && Utils.IsDeletion(e))
            {
               value /= 10;
            }
         }

         // corrigindo para o valor máximo
         if (value >= (decimal)context.MaxValue)
         {
            value = (decimal)context.MaxValue;
         }

         var formatted = value.ToString("N2");

         // Setting Text raises this handler again, so the text is rewritten only when it differs.
         if (entry.Text != formatted)
         {
            Device.BeginInvokeOnMainThread(() =>
            {
               entry.Text = formatted;
               entry.CursorPosition = formatted.Length;
            });
         }

         context.TransferValue = (double)value;
      }
      else
      {
         // Text that doesn't parse is put back to the previous value.
         Device.BeginInvokeOnMainThread(() =>
         {
            entry.Text = oldText;
            entry.CursorPosition = oldText?.Length ?? 0;
         });
      }
   }

   private void Max_Tapped(object sender, TappedEventArgs e)
   {
      context.TransferValue = context.MaxValue;
      entry.Text = context.TransferValue.ToString("N2");
   }
}
