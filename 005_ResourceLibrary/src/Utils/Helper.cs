using System;
using System.Collections.Generic;
using System.Linq;

namespace ResourceLibrary.Utils
{
	public static class Helper
	{
		/// <summary>
		/// Метод для нахождения свободного идентификатора в коллекции. 
		/// Пригоден для любых целочисленных типов, состоящих минимум из 8 бит.
		/// </summary>
		public static T FindEmptyId<T>(this IEnumerable<T> collection)
		{
			if (collection == null)
				return (T)Convert.ChangeType(0, typeof(T));

			// dynamic lets comparison, subtraction and increment work on T at runtime; sorting in
			// place needs a list copy.
			dynamic list = collection.ToList();
			if (list.Count == 0)
				return (T)Convert.ChangeType(1, typeof(T));

			list.Sort();
			// Any set whose smallest id is above 1 gets 1; a set starting at 0 or 1 is searched for a gap.
			if (list[0] > 1) //проверка на случай, если первый элемент массива не равен единице
				return (T)Convert.ChangeType(1, typeof(T));

			for (int i = 0; i < list.Count - 1; i++)
			{
				// Duplicates differ by zero and are skipped; {1,2,4} yields 3.
				if (list[i + 1] - list[i] > 1)
				{
					return ++list[i];
				}
			}
			return (T)(list[list.Count - 1] + 1);
		}
	}
}
