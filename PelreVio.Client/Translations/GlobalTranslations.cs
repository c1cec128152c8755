/*
 * Exposes the form's header texts as static string properties, each looked up by its own property
 * name in the embedded resources named after this class. Every property calls Text, which asks one
 * shared ResourceManager for the string in the current UI culture and falls back to the key itself
 * when no entry exists, so a missing translation shows as its key rather than null. Nothing is
 * cached here, so each read repeats the lookup and a change of culture shows on the next read.
 */
using System.Resources;

namespace PelreVio.Translations
{
    /// <summary>
    /// The texts of GlobalTranslations.resx: the type argument of IStringLocalizer&lt;GlobalTranslations&gt;
    /// and the AIAG-VDA form's header texts.
    /// </summary>
    public class GlobalTranslations
    {
        /// <summary>
        /// The base name is the class's full name, so the compiled .resx must carry the namespace
        /// plus class name and sit in this same assembly; if the class is moved or renamed without
        /// it, GetString throws MissingManifestResourceException because no neutral resources are
        /// found.
        /// </summary>
        private static readonly ResourceManager resourceManager = new(typeof(GlobalTranslations).FullName!, typeof(GlobalTranslations).Assembly);

        /// <summary>
        /// GetString uses CurrentUICulture and falls back through parent cultures to the neutral
        /// resources; only when none holds the key does it return null, which ?? replaces with the
        /// name, e.g. a missing Form_Step6_Note entry reads as "Form_Step6_Note".
        /// </summary>
        private static string Text(string name) => resourceManager.GetString(name) ?? name;

        /// <summary>
        /// nameof ties each key to its property name, so renaming a property also changes the key
        /// it looks up, and the matching .resx entry must be renamed with it.
        /// </summary>
        public static string Form_Step1_ContinuousImprovements => Text(nameof(Form_Step1_ContinuousImprovements));
        public static string Form_Step1_SubjectNo => Text(nameof(Form_Step1_SubjectNo));
        public static string Form_Step2_MainSubject => Text(nameof(Form_Step2_MainSubject));
        public static string Form_Step2_ProcessStep => Text(nameof(Form_Step2_ProcessStep));
        public static string Form_Step2_ProcessWorkElement => Text(nameof(Form_Step2_ProcessWorkElement));
        public static string Form_Step3_FunctionProcessItem => Text(nameof(Form_Step3_FunctionProcessItem));
        public static string Form_Step3_FunctionProcessStep => Text(nameof(Form_Step3_FunctionProcessStep));
        public static string Form_Step3_FunctionProcessWorkElement => Text(nameof(Form_Step3_FunctionProcessWorkElement));
        public static string Form_Step3_SpecialCharacteristicProduct => Text(nameof(Form_Step3_SpecialCharacteristicProduct));
        public static string Form_Step4_ErrorCauseWorkElement => Text(nameof(Form_Step4_ErrorCauseWorkElement));
        public static string Form_Step4_FailureEffects => Text(nameof(Form_Step4_FailureEffects));
        public static string Form_Step4_FailureModeProcessStep => Text(nameof(Form_Step4_FailureModeProcessStep));
        public static string Form_Step4_Significance => Text(nameof(Form_Step4_Significance));
        public static string Form_Step4_SpecialCharacteristicOfFM => Text(nameof(Form_Step4_SpecialCharacteristicOfFM));
        public static string Form_Step5_ApValue => Text(nameof(Form_Step5_ApValue));
        public static string Form_Step5_Detection => Text(nameof(Form_Step5_Detection));
        public static string Form_Step5_DetectionControlOfFC => Text(nameof(Form_Step5_DetectionControlOfFC));
        public static string Form_Step5_FilterCode => Text(nameof(Form_Step5_FilterCode));
        public static string Form_Step5_Occurrence => Text(nameof(Form_Step5_Occurrence));
        public static string Form_Step5_PreventionControlOfFC => Text(nameof(Form_Step5_PreventionControlOfFC));
        public static string Form_Step5_SpecialCharacteristicsProcess => Text(nameof(Form_Step5_SpecialCharacteristicsProcess));
        public static string Form_Step6_ActionTakenWithPointerToEvidence => Text(nameof(Form_Step6_ActionTakenWithPointerToEvidence));
        /// <summary>
        /// Each property is a computed getter rather than a stored value, so a header reads in the
        /// culture that is current when it is read, not when the class was first used.
        /// </summary>
        public static string Form_Step6_CompletionDate => Text(nameof(Form_Step6_CompletionDate));
        public static string Form_Step6_DetectionAction => Text(nameof(Form_Step6_DetectionAction));
        public static string Form_Step6_Discovery => Text(nameof(Form_Step6_Discovery));
        public static string Form_Step6_Note => Text(nameof(Form_Step6_Note));
        public static string Form_Step6_Occurrence => Text(nameof(Form_Step6_Occurrence));
        public static string Form_Step6_PfmeaAp => Text(nameof(Form_Step6_PfmeaAp));
        public static string Form_Step6_PreventionAction => Text(nameof(Form_Step6_PreventionAction));
        public static string Form_Step6_ResponsiblePerson => Text(nameof(Form_Step6_ResponsiblePerson));
        public static string Form_Step6_Significance => Text(nameof(Form_Step6_Significance));
        public static string Form_Step6_SpecialCharacteristics => Text(nameof(Form_Step6_SpecialCharacteristics));
        public static string Form_Step6_Status => Text(nameof(Form_Step6_Status));
        public static string Form_Step6_TargetCompletionDate => Text(nameof(Form_Step6_TargetCompletionDate));
    }
}
