/*
 * Empty bindable view model that adds nothing to BindableBase.
 */
using Prism.Mvvm;

namespace ValreVia.UI.ViewModels;

public class AreaGraphChartViewModel : BindableBase
{
}
