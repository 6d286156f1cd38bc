using System;
using System.Globalization;
using System.Reflection;
namespace DallaVo.DebugManager
{
	public static class DebugManager
	{
		/// <summary>
		/// Lists a property or field in the debug menu under label.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
		public class OptionAttribute : Attribute
		{
			public readonly string label;

			public OptionAttribute(string label)
			{
				this.label = label;
			}
		}

		/// <summary>
		/// Sets the option labelled label on target, converting value to the option's type (an enum
		/// by its name, any case). Private options of base types count too.
		/// </summary>
		public static void SetOption(object target, string label, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				foreach (MemberInfo member in type.GetMembers(flags))
				{
					OptionAttribute option = member.GetCustomAttribute<OptionAttribute>();
					if (option == null || option.label != label)
					{
						continue;
					}

					PropertyInfo property = member as PropertyInfo;
					FieldInfo field = member as FieldInfo;
					Type valueType = property != null ? property.PropertyType : field.FieldType;
					object converted = valueType.IsEnum
						? Enum.Parse(valueType, value, true)
						: Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
					if (property != null)
					{
						property.SetValue(target, converted);
					}
					else
					{
						field.SetValue(target, converted);
					}
					return;
				}
			}
		}
	}
}
