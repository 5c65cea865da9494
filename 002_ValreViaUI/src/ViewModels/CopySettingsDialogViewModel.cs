/*
 * Backs a Prism dialog that asks which PPK should receive the settings of a source object.
 * OnDialogOpened takes the candidate PPKs from "PPKs" and the source from "SourceObjSettings".
 * Accept returns the chosen PPK under "SelectedPPK" with OK, and Cancel returns Cancel with no
 * parameters.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Objects;
using System;
using System.Collections.Generic;

namespace ValreVia.UI.ViewModels
{
	internal class CopySettingsDialogViewModel : BindableBase, IDialogAware
	{
		private IEnumerable<PPKVM> _ppks;
		private PPKVM _selectedPpk;
		private DelegateCommand _acceptCommand;
		private DelegateCommand _cancelCommand;
		private RubiconVisualObjectBase _sourceObj;

		public event Action<IDialogResult> RequestClose;

		/// <summary>
		/// Dereferences SourceObj, so it needs SourceObj to be set by OnDialogOpened first.
		/// </summary>
		public string Title => $"Перенос настроек '{SourceObj.Name}'";

		public IEnumerable<PPKVM> PPKs
		{
			get => _ppks;
			set => SetProperty(ref _ppks, value);
		}

		public PPKVM SelectedPPK
		{
			get => _selectedPpk;
			set => SetProperty(ref _selectedPpk, value);
		}

		public RubiconVisualObjectBase SourceObj
		{
			get => _sourceObj;
			set => SetProperty(ref _sourceObj, value);
		}

		/// <summary>
		/// ObservesProperty re-runs canAccept whenever SelectedPPK changes, so Accept stays
		/// disabled until a PPK is chosen.
		/// </summary>
		public DelegateCommand AcceptCommand => _acceptCommand ??
					(_acceptCommand = new DelegateCommand(accept, canAccept).
						ObservesProperty(() => SelectedPPK));

		public DelegateCommand CancelCommand => _cancelCommand ??
				(_cancelCommand = new DelegateCommand(cancel));

		public bool CanCloseDialog() => true;

		public void OnDialogClosed()
		{
		}

		public void OnDialogOpened(IDialogParameters parameters)
		{
			PPKs = parameters.GetValue<IEnumerable<PPKVM>>("PPKs");
			SourceObj = parameters.GetValue<RubiconVisualObjectBase>("SourceObjSettings");
		}

		private bool canAccept() => SelectedPPK != null;

		private void accept()
		{
			DialogParameters parameters = new DialogParameters
			{
				{ "SelectedPPK", SelectedPPK }
			};

			DialogResult dialogResult = new DialogResult(ButtonResult.OK, parameters);
			RequestClose?.Invoke(dialogResult);
		}

		private void cancel()
		{
			RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
		}
	}
}
