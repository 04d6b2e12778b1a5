/*
 * Weather data controllers in untyped and typed forms; the generic form hides GetData with a
 * version that returns T.
 */
namespace drabeNia.Common
{
    public interface IWeatherControl
    {
        System.Type dataType { get; }

        void UpdateData(object data);
        object GetData();
    }


    public interface IWeatherControl<T> : IWeatherControl where T : class
    {
        void UpdateData(T data);
        new T GetData();
    }
}
