/*
 * Edit view model for one OKATO record. New records start active, and marking a record default at
 * once clears the default flag on the others in its inspectorate. Validation goes through
 * OkatoBLL: a message on a passing result needs a Yes, and a message on a failing result blocks
 * the save. Saving an existing record whose code changed asks for confirmation when payments refer
 * to it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using IS.DaldeNia.BLL.Payment;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class OkatoEditViewModel : AbstractEditViewModel<Platform.Core.Data.OKATO, OkatoDAO, IEditView>
    {
        /// <summary>
        /// This is the code as it was at construction; Save compares it with the current code to
        /// detect a change.
        /// </summary>
        private string _oldOKATOCode;

        private OkatoBLL okatoBLL;
        private OkatoParamValidate okatoParamValidate;

        public OkatoEditViewModel(ExecuteType executeType, Platform.Core.Data.OKATO item, IEditView view) : base(executeType, item, view)
        {
            _oldOKATOCode = Model.Code;

            if (executeType == ExecuteType.Create)
            {
                Model.IsActive = true;
            }

            Model.PropertyChanged += Model_PropertyChanged;

            // The BLL and the validation parameters are built once here and reused for every
            // IsValidate call.
            okatoBLL = new OkatoBLL(Current.UserRights, _context);
            okatoParamValidate = new OkatoParamValidate() { ExecuteType = executeType };
        }
        
        public IList<Inspectorate> InspectorateList
        {
            get
            {
                return GetDAO<InspectorateDAO>().GetAll().OrderBy(x => x.Name).ToList();
            }
        }

        protected override bool Save(bool exit)
        {
            // The check runs only for a stored record (Id not 0) whose code changed and that has
            // payments. For example, Id 5, with the code changed and 3 payments, shows the count
            // 3; anything but OK returns false, and nothing is saved. The count is queried once
            // for the check and again for the message.
            if ((Model.Id != 0) && (Model.Code != _oldOKATOCode) && (Client.GetCountPayments(Model.Id) > 0))
            {
                if (_view.ShowMessage(string.Format("По данному ОКТМО имеется {0} платежных документов. Данное изменение может привести к неправильному формированию реестра.Рекомендуется добавить новую запись и деактивировать текущую.Продолжить?", Client.GetCountPayments(Model.Id)), MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                {
                    return false;
                }
            }

            return base.Save(exit);
        }

        void Model_PropertyChanged(object o, PropertyChangedEventArgs e)
        {
            // Only a change to IsDefault triggers this, and it runs at once, before saving;
            // assigning an Inspectorate afterwards does not clear the other defaults.
            if ((e.PropertyName == GetPropertyName<bool>(x=>x.IsDefault)) && (Model.IsDefault) && (Model.Inspectorate != null))
            {
                Client.SetNotDefaultAllOKATO(Model.Id, Model.Inspectorate.Id);
            }
        }

        public override void Dispose()
        {
            // Unsubscribing stops a model that outlives this view model from calling back into it.
            Model.PropertyChanged -= Model_PropertyChanged;
            base.Dispose();
        }

        protected override bool IsValidate()
        {
            // Passing with a message means a warning that needs Yes; failing with a message shows
            // an error and blocks. Any result with an empty message, even a failing one, falls
            // through to base validation.
            var validate = okatoBLL.IsValidate(Model, okatoParamValidate);

            if (validate.IsValidate && !string.IsNullOrEmpty(validate.Message))
            {
                if (_view.ShowMessage(validate.Message, "Ошибка", MessageBoxButton.YesNo, MessageBoxImage.Information) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            if (!validate.IsValidate && !string.IsNullOrEmpty(validate.Message))
            {
                _view.ShowMessage(validate.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return base.IsValidate();
        }
    }
}
