/*
 * Holds one FMEA action record as a bindable object: each property keeps its value in a private
 * field, and its setter stores a new value and raises PropertyChanged with that property's name
 * only when the value differs from the stored one. Listeners such as UI bindings therefore get one
 * notification per real change and none when the same value is assigned again. The Range
 * attributes on Status, Occurrence and Detection are metadata only: a DataAnnotations validator
 * checks them when it runs over the object, but the setters accept any value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
namespace PelreVio.DTO.Fmea;

public class ActionDto : IActionDto, INotifyPropertyChanged
{
    private int _id;
    private int _no;
    private ActionType _type;
    private string? _preventiveAction;
    private string? _detectionAction;
    private string? _responsiblePerson;
    private DateTime? _targetCompletionDate;
    private double? _status;
    private string? _actionTakenWithPointerToEvidence;
    private string? _completionDate;
    private int? _occurrence;
    private int? _detection;
    private string? _specialCharacteristic;
    private ActionLessonsLearndDto? _lessonsLearnd;
    private List<ActionLessonsLearndTransferDto>? _lessonsLearndTransfer;
    private int _fmeaId;
    private int _level3Id;
    private int? _connectedActionId;

    /// <summary>
    /// Raised through OnPropertyChanged by every setter below, always after the backing field
    /// already holds the new value, so a handler that reads the property sees the updated value.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    public int Id
    {
        get => _id;
        set
        {
            // Every setter in this class uses this equality guard. Strings and nullable values
            // compare by value, so setting No from 3 to 3 raises nothing.
            if (_id != value)
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }
    }

    public int No
    {
        get => _no;
        set
        {
            if (_no != value)
            {
                _no = value;
                OnPropertyChanged(nameof(No));
            }
        }
    }

    public ActionType Type
    {
        get => _type;
        set
        {
            if (_type != value)
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }
    }

    public string? PreventiveAction
    {
        get => _preventiveAction;
        set
        {
            if (_preventiveAction != value)
            {
                _preventiveAction = value;
                OnPropertyChanged(nameof(PreventiveAction));
            }
        }
    }

    public string? DetectionAction
    {
        get => _detectionAction;
        set
        {
            if (_detectionAction != value)
            {
                _detectionAction = value;
                OnPropertyChanged(nameof(DetectionAction));
            }
        }
    }

    public string? ResponsiblePerson
    {
        get => _responsiblePerson;
        set
        {
            if (_responsiblePerson != value)
            {
                _responsiblePerson = value;
                OnPropertyChanged(nameof(ResponsiblePerson));
            }
        }
    }

    public DateTime? TargetCompletionDate
    {
        get => _targetCompletionDate;
        set
        {
            if (_targetCompletionDate != value)
            {
                _targetCompletionDate = value;
                OnPropertyChanged(nameof(TargetCompletionDate));
            }
        }
    }

    /// <summary>
    /// A validator accepts 0 through 1 inclusive, for example 0.5, and rejects 1.5 with "The
    /// argument must be between 0 and 1.". Range passes a null value.
    /// </summary>
    [Range(0, 1, ErrorMessage = "The argument must be between {1} and {2}.")]
    public double? Status
    {
        get => _status;
        set
        {
            if (_status != value)
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }
    }

    public string? ActionTakenWithPointerToEvidence
    {
        get => _actionTakenWithPointerToEvidence;
        set
        {
            if (_actionTakenWithPointerToEvidence != value)
            {
                _actionTakenWithPointerToEvidence = value;
                OnPropertyChanged(nameof(ActionTakenWithPointerToEvidence));
            }
        }
    }

    /// <summary>
    /// Stored as free text, unlike TargetCompletionDate, which is a DateTime?. Its content is not
    /// parsed or checked here.
    /// </summary>
    public string? CompletionDate
    {
        get => _completionDate;
        set
        {
            if (_completionDate != value)
            {
                _completionDate = value;
                OnPropertyChanged(nameof(CompletionDate));
            }
        }
    }

    /// <summary>
    /// A validator accepts whole numbers from 1 to 10 and also accepts null. A value of 0 or 11
    /// fails with "The argument must be between 1 and 10.".
    /// </summary>
    [Range(1, 10, ErrorMessage = "The argument must be between {1} and {2}.")]
    public int? Occurrence
    {
        get => _occurrence;
        set
        {
            if (_occurrence != value)
            {
                _occurrence = value;
                OnPropertyChanged(nameof(Occurrence));
            }
        }
    }

    /// <summary>
    /// Follows the same 1 to 10 rule as Occurrence. The setter stores out-of-range values
    /// unchanged, so the limit is applied only by validation.
    /// </summary>
    [Range(1, 10, ErrorMessage = "The argument must be between {1} and {2}.")]
    public int? Detection
    {
        get => _detection;
        set
        {
            if (_detection != value)
            {
                _detection = value;
                OnPropertyChanged(nameof(Detection));
            }
        }
    }

    public string? SpecialCharacteristic
    {
        get => _specialCharacteristic;
        set
        {
            if (_specialCharacteristic != value)
            {
                _specialCharacteristic = value;
                OnPropertyChanged(nameof(SpecialCharacteristic));
            }
        }
    }

    /// <summary>
    /// Compared by reference. Assigning a different instance with the same contents still raises
    /// PropertyChanged, while changing fields on the stored instance raises nothing.
    /// </summary>
    public ActionLessonsLearndDto? LessonsLearnd
    {
        get => _lessonsLearnd;
        set
        {
            if (_lessonsLearnd != value)
            {
                _lessonsLearnd = value;
                OnPropertyChanged(nameof(LessonsLearnd));
            }
        }
    }

    /// <summary>
    /// Also compared by reference. Adding to or removing from the stored list raises no
    /// notification; only assigning another list, or null, does.
    /// </summary>
    public List<ActionLessonsLearndTransferDto>? LessonsLearndTransfer
    {
        get => _lessonsLearndTransfer;
        set
        {
            if (_lessonsLearndTransfer != value)
            {
                _lessonsLearndTransfer = value;
                OnPropertyChanged(nameof(LessonsLearndTransfer));
            }
        }
    }

    public int FmeaId
    {
        get => _fmeaId;
        set
        {
            if (_fmeaId != value)
            {
                _fmeaId = value;
                OnPropertyChanged(nameof(FmeaId));
            }
        }
    }

    public int Level3Id
    {
        get => _level3Id;
        set
        {
            if (_level3Id != value)
            {
                _level3Id = value;
                OnPropertyChanged(nameof(Level3Id));
            }
        }
    }

    public int? ConnectedActionId
    {
        get => _connectedActionId;
        set
        {
            if (_connectedActionId != value)
            {
                _connectedActionId = value;
                OnPropertyChanged(nameof(ConnectedActionId));
            }
        }
    }

    /// <summary>
    /// The null-conditional invoke means a change with no subscribers does nothing. The method is
    /// protected, so derived classes can raise the event for their own properties.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
