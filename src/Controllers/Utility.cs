/*
 * Builds ready-made Syncfusion autocomplete and dropdown settings over the WBA type list. Each
 * call opens a new DataManager and fetches the types again. Both controls use Id as the key or
 * value and TypeName as the text shown.
 */
using Syncfusion.JavaScript;
using Syncfusion.JavaScript.DataSources;
using Syncfusion.JavaScript.Models;
using ProjectXEDWeb.Models;
using DataManager = ProjectXEDWeb.Models.DataManager;


namespace ProjectXEDWeb.Utility
{
    public class Utility
    {

		public static AutocompleteProperties WBATypeList()
        {
       
           // Contains filtering matches typed text anywhere in a TypeName, not only at its start.
           // The popup button opens the list without any typing.
           AutocompleteProperties autoComplete = new AutocompleteProperties { FilterType = FilterOperatorType.Contains, WatermarkText = "Enter..", Width = "100%", ShowPopupButton = true };
           autoComplete.AutocompleteFields = new AutocompleteFields { Key = "Id", Text = "TypeName" };
           DataManager dataManager = new DataManager();
           autoComplete.DataSource = dataManager.WBAData.GetWBATypes();
            return autoComplete;
        }

        public static DropDownListProperties WBATypeDropDown (){
            DropDownListProperties dropdownlist = new DropDownListProperties { WatermarkText="Select Project Type", Width = "100%" };
            DataManager dataManager = new DataManager();
            dropdownlist.DataSource = dataManager.WBAData.GetWBATypes();
            // The dropdown returns Id as its selected value while showing TypeName.
            dropdownlist.DropDownListFields = new DropDownListFields { Text = "TypeName", Value = "Id" };
            return dropdownlist;
        }
    }
}
