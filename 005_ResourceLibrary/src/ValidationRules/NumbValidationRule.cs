using System;
using System.Globalization;
using System.Windows.Controls;

namespace ResourceLibrary.ValidationRules
{
	/// <summary>
	/// Проверка вводимых значений
	/// </summary>
	public class NumbValidationRule : ValidationRule 
	{
		private string _error;
		private TypeCode _typeCode;

		#region Свойства

		/// <summary>
		/// Минимально допустимое значение
		/// </summary>
		public long Min { get; set; }

		/// <summary>
		/// Максимально допустимое значение
		/// </summary>
		public long Max { get; set; }

		/// <summary>
		///  Тип основания проверяемого значения
		/// </summary>
		public TypeCode TypeCode
		{
			get => _typeCode;
			set
			{
				// Setting TypeCode overwrites Min and Max, so bindings that set Min or Max must
				// come after it. Int16 and Int32 keep the current bounds.
				_typeCode = value;
				
				switch (value)
				{
					case TypeCode.Byte:
						Min = 0;
						Max = byte.MaxValue;
						break;
					case TypeCode.UInt16:
						Min = 0;
						Max = UInt16.MaxValue;
						break;
					case TypeCode.Int16:
					case TypeCode.Int32:
						break;
					case TypeCode.UInt32:
						Min = 0;
						// UInt32.MaxValue still fits in long, so the range check below cannot
						// overflow.
						Max = UInt32.MaxValue;
						break;
				}
			}
		}

		public string Error
		{
			// The default message is built and cached on first read, so later changes to Min or
			// Max do not update it.
			get => string.IsNullOrEmpty(_error) ? _error = $"Значение {Min} - {Max}" : _error;
			set => _error = value;
		}

		#endregion
		
		/// <summary>
		/// Переопределения проверки входного значения
		/// </summary>
		/// <param name="value"></param>
		/// <param name="cultureInfo"></param>
		/// <returns></returns>
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			// Parsing uses the current culture, not cultureInfo. Non-string values, text outside
			// the long range and values outside Min..Max are all invalid.
			if (value is string str && long.TryParse(str, out var num) && num >= Min && num <= Max)
				return new ValidationResult(true, null);

			return new ValidationResult(false, Error);
		}
	}
}
