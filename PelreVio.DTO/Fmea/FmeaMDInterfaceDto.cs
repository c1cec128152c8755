/*
 * A bindable interface entry of FMEA master data, linked through MasterDataId. Each setter stores
 * a value only when it differs from the current one and then raises PropertyChanged with the
 * property name, so assigning the same value again raises nothing. The three string fields are
 * declared non-nullable, but they hold null until something sets them.
 */
using Json.Schema.Generation;
using System.ComponentModel;

namespace PelreVio.DTO.Fmea;

public class FmeaMDInterfaceDto : IFmeaMDInterfaceDto, INotifyPropertyChanged
{
    private int id;
    private int masterDataId;
    private string externalConnection;
    private string productInterface;
    private string responsible;

    public event PropertyChangedEventHandler? PropertyChanged;
    public int Id
    {
        get => id;
        set
        {
            if (id != value)
            {
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }
    }
    public int MasterDataId
    {
        get => masterDataId;
        set
        {
            if (masterDataId != value)
            {
                masterDataId = value;
                OnPropertyChanged(nameof(MasterDataId));
            }
        }
    }
    /// <summary>
    /// String comparison is by value, so a different string object with the same characters raises
    /// no event. Changing to or from null does raise one.
    /// </summary>
    public string ExternalConnection
    {
        get => externalConnection;
        set
        {
            if (externalConnection != value)
            {
                externalConnection = value;
                OnPropertyChanged(nameof(ExternalConnection));
            }
        }
    }
    public string ProductInterface
    {
        get => productInterface;
        set
        {
            if (productInterface != value)
            {
                productInterface = value;
                OnPropertyChanged(nameof(ProductInterface));
            }
        }
    }
    public string Responsible
    {
        get => responsible;
        set
        {
            if (responsible != value)
            {
                responsible = value;
                OnPropertyChanged(nameof(Responsible));
            }
        }
    }
    /// <summary>
    /// Raises the event with the property name. When nothing is subscribed, the null-conditional
    /// call makes this a no-op.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
