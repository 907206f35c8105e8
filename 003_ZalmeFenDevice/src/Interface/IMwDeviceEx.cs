/*
 * Named property bag: register, get, set and unregister values by name, list the names, clone it,
 * and compare two extenders; IPropertyEquals lets a value compare itself with another.
 */
namespace ZalmeFen.Device.Interface
{
   public interface IPropertyExtender
   {       
       T GetProperty<T>(string name);
       object GetProperty(string name);
       bool IsPropertyRegistered(string name);
       void RegisterProperty(string name, object propertyValue);
       void SetProperty(string name, object propertyValue);
       void UnregisterProperty(string name);
       IPropertyExtender Clone();
       string[] GetRegisteredProperties();
       bool IsExtenderEqual(IPropertyExtender extender);
   }

   public interface IPropertyEquals
   {
       bool IsPropertyEquals(object propertyValue);
   }
}
