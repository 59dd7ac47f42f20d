/*
 * Checks the public properties of an entity that carry [Required], inherited attributes included,
 * and collects one error per unfilled property, giving the property name and a message.
 * UnitOfWork.SaveChanges and AbstractDAO.Validate both call Of, and IsValid is true only when no
 * error was collected.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Validation;
using System.Linq;
using System.Reflection;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>Result of AbstractDAO.Validate: one DbValidationError per empty [Required] property.</summary>
    public class EntityValidationResult
    {
        public EntityValidationResult(IEnumerable<DbValidationError> errors)
        {
            // ToList makes a new list, so later changes to the source sequence do not reach
            // ValidationErrors.
            ValidationErrors = errors.ToList();
        }

        public ICollection<DbValidationError> ValidationErrors { get; private set; }

        public bool IsValid
        {
            get { return ValidationErrors.Count == 0; }
        }

        public static EntityValidationResult Of(DomainObject entity)
        {
            var errors = new List<DbValidationError>();
            foreach (var property in entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var required = property.GetCustomAttribute<RequiredAttribute>(true);
                if (required == null) continue;
                var value = property.GetValue(entity);
                var text = value as string;
                // A non-null value passes unless it is a string that is empty or whitespace while
                // AllowEmptyStrings is off; "  " fails, while 0 or false passes.
                if (value != null && (text == null || required.AllowEmptyStrings || text.Trim().Length > 0)) continue;
                // A null navigation property still counts as filled when its X_Id property holds a
                // non-zero id, since the referenced row may not be loaded; an X_Id of 0 or null
                // fails.
                if (value == null && typeof(DomainObject).IsAssignableFrom(property.PropertyType))
                {
                    var fk = entity.GetType().GetProperty(property.Name + "_Id");
                    var id = fk == null ? null : fk.GetValue(entity);
                    if (id != null && System.Convert.ToInt64(id) != 0) continue;
                }
                var display = property.GetCustomAttribute<DisplayAttribute>(true);
                var displayName = property.GetCustomAttribute<DisplayNameAttribute>(true);
                // The caption is taken from [Display], then from [DisplayName], then from the
                // property name.
                var caption = display != null ? display.GetName() : displayName != null ? displayName.DisplayName : property.Name;
                // A non-empty ErrorMessage replaces the default text entirely.
                errors.Add(new DbValidationError(property.Name,
                    string.IsNullOrEmpty(required.ErrorMessage) ? "Не заполнено поле «" + caption + "»" : required.ErrorMessage));
            }
            return new EntityValidationResult(errors);
        }
    }
}
