namespace LanmeLia.Views.Benefits;

/// <summary>
/// The benefit card on CardDetailsPage; raises <see cref="OnCompleted"/> once a loaded card is its
/// binding context.
/// </summary>
public class BenefitItemPartial : ContentView
{
	public event EventHandler OnCompleted;

	public BenefitItemPartial()
	{
		Content = new CardDisplayView();
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		if (BindingContext is Models.CardDetail)
			OnCompleted?.Invoke(this, EventArgs.Empty);
	}
}
