namespace IS.DaldeNia.BLL.Payment
{
    /// <summary>Итог проверки: не прошла — Message объясняет почему; прошла с Message — предупреждение.</summary>
    public class OkatoValidateResult
    {
        public bool IsValidate { get; set; }
        public string Message { get; set; }
    }
}
