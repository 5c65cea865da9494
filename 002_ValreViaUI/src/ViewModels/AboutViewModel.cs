/*
 * Backs a Prism dialog showing program information. When the dialog service opens it, the
 * executing assembly's version is read into Version. Two lazily built commands either raise
 * RequestClose to dismiss the dialog or start explorer.exe with the site address.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace ValreVia.UI.ViewModels;

public class AboutViewModel : BindableBase, IDialogAware
{
    private string _version;
    private string _buildDate;
    private DelegateCommand _closeCommand;
    private DelegateCommand _openSiteCommand;

    public event Action<IDialogResult> RequestClose;

    public string Title { get; }

    public string Version
    {
        get => _version;
        set => SetProperty(ref _version, value);
    }

    public string BuildDate
    {
        get => _buildDate;
        set => SetProperty(ref _buildDate, value);
    }

    /// <summary>
    /// Created on first read and reused after that, so every binding gets the same command.
    /// </summary>
    public DelegateCommand CloseCommand => _closeCommand ??= new DelegateCommand(close);

    public DelegateCommand OpenSiteCommand => _openSiteCommand ??= new DelegateCommand(openSite);


    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {
    }


    public void OnDialogOpened(IDialogParameters parameters)
    {
        var assm = Assembly.GetExecutingAssembly();
        Version = assm.GetName().Version.ToString(4);
    }

    private void openSite()
    {
        Process.Start(new ProcessStartInfo("explorer.exe", "https://www.vendor.example/"));
    }

    private void close()
    {
        RequestClose?.Invoke(null);
    }
}
