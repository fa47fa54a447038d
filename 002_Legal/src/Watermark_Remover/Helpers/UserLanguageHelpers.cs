/*
 * Builds a sorted list of selectable languages from an enum whose fields carry
 * UserLanguageAttribute, reading each attribute's display name and region code by reflection.
 * Fields without the attribute are skipped. The list is ordered by field name through
 * UserLanguageModel's comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Watermark_Remover.Helpers
{
    public static class UserLanguageExtend
    {
        /// <summary>
        /// Compares enum values by their names as text, not by their numeric values.
        /// </summary>
        public static int CompareTo(this UserLanguageEnum baseEnum, UserLanguageEnum compareEnum)
        {
            return baseEnum.ToString().CompareTo(compareEnum.ToString());
        }

        public static IEnumerable<UserLanguageModel> GetLanguageList<T>() where T : Enum
        {
            var list = new List<UserLanguageModel>();
            var enumType = typeof(T);
            foreach (var val in Enum.GetValues(enumType))
            {
                var enumField = enumType.GetField(val.ToString());
                var enumFieldsList = enumField.GetCustomAttributes(typeof(UserLanguageAttribute), false);
                if (enumFieldsList != null && enumFieldsList.Any())
                {
                    var attribute = (UserLanguageAttribute)enumFieldsList[0];
                    // Unboxing val to int throws InvalidCastException if the underlying type of T
                    // is not int.
                    list.Add(new UserLanguageModel()
                    {
                        Val = (int)val,
                        FieldName = val.ToString(),
                        DisplayName = attribute.DisplayName,
                        RegionCode = attribute.RegionCode
                    });
                }
            }
            // Sorts with UserLanguageModel.CompareTo, so the order follows FieldName as compared
            // by the current culture's string rules.
            list.Sort();
            return list;
        }
    }

    public class UserLanguageModel : IComparable<UserLanguageModel>
    {
        public int CompareTo(UserLanguageModel compareModel)
        {
            return this.FieldName.CompareTo(compareModel.FieldName);
        }
        /// <summary>
        /// These are placeholders until GetLanguageList fills them: -1 and empty strings.
        /// </summary>
        public int Val { get; set; } = -1;
        public String FieldName { get; set; } = String.Empty;
        public String DisplayName { get; set; } = String.Empty;
        public String RegionCode { get; set; } = String.Empty;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class UserLanguageAttribute : Attribute
    {
        public String DisplayName { get; private set; }
        public String RegionCode { get; private set; }

        /// <summary>
        /// Omitted arguments fall back to the defaults in this signature, so a bare attribute takes
        /// the default display name and the region code zh-CN.
        /// </summary>
        public UserLanguageAttribute(
            String displayName = "简体中文",
            String regionCode = "zh-CN",
            [CallerMemberName] String fieldName = null)
        {
            this.DisplayName = displayName;
            this.RegionCode = regionCode;
        }
    }
}
