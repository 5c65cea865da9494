/*
 * Represents one drop-down entry that pairs a value of any type with a display name and check and
 * deny flags. Every setter notifies bound views through BindableBase. Items sort by Name, not by
 * Value, so sorting a list orders entries by their display text.
 */
using System;
using Prism.Mvvm;

namespace ResourceLibrary.Utils
{
	/// <summary>
	/// Класс элемента Выподающего Списка
	/// </summary>
	/// <typeparam name="T"></typeparam>
    public class ComboBoxItem<T> : BindableBase, IComparable
    {
        /// <summary>
        /// Starts as null, which acts as a third state beside true and false.
        /// </summary>
        private bool? _isDeny;
        
        #region Переменные
        
        private T _value;
        private string _name;
        private bool _isChecked;
        #endregion

        #region Свойства
		
		public bool IsChecked
		{
			get => _isChecked;
			set => SetProperty(ref _isChecked, value);
		}

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public string Name
        {
            get => _name;
			set => SetProperty(ref _name, value);
		}

        public bool? IsDeny
        {
            get => _isDeny;
			set => SetProperty(ref _isDeny, value);
        }

        #endregion
        
        #region Implementation of IComparable

        /// <summary>
        /// Сравнение строк
        /// </summary>
        /// <param name="objForComparison"></param>
        /// <returns></returns>
        public int CompareTo(object objForComparison)
        {
	        // Ordinal comparison is case-sensitive and ignores culture, so "B" sorts before "a"; a
	        // null Name sorts before any non-null name.
	        if (objForComparison is ComboBoxItem<T> obj)
		        return String.Compare(Name, obj.Name, StringComparison.Ordinal);
	        
	        // Null, or any object that is not a ComboBoxItem of the same T, cannot be compared and
	        // throws here.
	        throw new InvalidCastException("objForComparison");
        }
        #endregion
        

        /// <summary>
        /// Инициализация для солрирования значений выпадающего списка
        /// </summary>
        /// <param name="value"></param>
        /// <param name="name"></param>
        public ComboBoxItem(T value, string name = null)
        {
            Value = value;
	        Name = name;
        }
    }
}
