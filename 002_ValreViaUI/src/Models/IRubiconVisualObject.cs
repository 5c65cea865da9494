/*
 * Contract for a tree node that observes bool values and raises property-change events. It carries
 * visibility, selection, expansion, naming, image and StateContext state. It also reads, applies
 * and writes configuration, with the write asynchronous and returning a Task, and returns its
 * configuration file.
 */
using ValreVia.UI.Models.State;
using RubiconServer.ConfigFiles;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.UI.Models {
    interface IRubiconVisualObject : IObserver<bool>, INotifyPropertyChanged {
        bool CanMultiSelect { get; }
        Visibility Visibility { get; set; }
        StateContext StateContext { get; }
        string StatusInfo { get; set; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        bool HasChildren { get; }
        bool Connected { get; }
        ContextMenu ContextMenu { get; }
        string Name { get; set; }
        string Hint { get; set; }
        Uri ImgUri { get; set; }
        string Img { set; }
        IDisposable UnSubscriber { get; set; }
        AdditionalParamsManager AdditionalParamsManager { get; }

        void ChangeImg(string uri);
        void UpdateNameInDictionary();
        void ReadConfiguration();
        Task WriteConfiguration();
        void ApplyChanges();
        ICongigFile GetFile();
        void GetHelp();
    }
}
