/*
 * BIC directory list view model whose toolbar adds an XML import to the show and refresh commands.
 * The import asks for confirmation, lets the user pick a file, and parses BICDirectoryEntry
 * elements into BIC objects. The stored directory is cleared and refilled in a new unit of work
 * only when at least one entry was parsed, and the grid is then refreshed. A cancelled dialog or a
 * file without usable entries leaves the stored data as it was and shows a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class BicDataViewModel : AbstractDataViewModel<BIC, BicDAO, IDataView<BIC>>
    {
        public BicDataViewModel(IDataView<BIC> view)
            : base(view)
        {
        }

        /// <summary>
        /// Bars is cleared first so that repeated calls rebuild a single toolbar instead of adding
        /// another; OnToolbarCreated runs only after all three commands are in place.
        /// </summary>
        protected override void CreateToolBar()
        {
            Bars.Clear();
            var barModel = new BarModel();
            Bars.Add(barModel);

            barModel.Commands.Add(ShowCommand);
            barModel.Commands.Add(RefreshCommand);
            barModel.Commands.Add(ImportCommand);

            OnToolbarCreated();
        }

        public MyCommand ImportCommand
        {
            get
            {
                // A new command object is built on every read of ImportCommand.
                return new MyCommand(ImportXML, true)
                    {
                        LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/import_32.png"),
                        SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/import_16.png"),
                        Caption = "Импорт xml-файла"
                    };
            }
        }

        private void ImportXML()
        {
            // The dialog offers only Yes and No, so any answer other than No goes on to the file
            // picker.
            if (_view.ShowMessage("Текущий справочник БИК будет полностью удален.\nПродолжить?",
                                  MessageBoxButton.YesNo,
                                  MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }

            var bicList = new List<BIC>();
            using (var openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openFileDialog.InitialDirectory = @"c:\";
                openFileDialog.Filter = @"xml files (*.xml)|*.xml";
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = openFileDialog.FileName;
                    var xmlDocument = new XmlDocument();
                    // With no resolver, Load does not fetch external resources such as DTDs or
                    // external entities.
                    xmlDocument.XmlResolver = null;
                    // A malformed file throws here, before ClearAll, so the stored directory is
                    // not touched.
                    xmlDocument.Load(fileName);

                    // Root children not named BICDirectoryEntry (comments, header elements) are
                    // skipped, and walking goes on.
                    foreach (XmlNode xmlNode in xmlDocument.DocumentElement)
                    {
                        if (xmlNode.Name != "BICDirectoryEntry")
                            continue;

                        // Entries without a BIC attribute are skipped without any message.
                        if (xmlNode.Attributes.Count > 0 && xmlNode.Attributes.GetNamedItem("BIC") != null)
                        {
                            var bic = new BIC();
                            bic.Code = xmlNode.Attributes.GetNamedItem("BIC").Value;

                            // Only the first child is read; if it is not ParticipantInfo, this
                            // entry is skipped.
                            XmlNode xmlNodeInfo = xmlNode.ChildNodes.Item(0);
                            if (xmlNodeInfo == null || xmlNodeInfo.Name != "ParticipantInfo")
                                continue;

                            // Slots are 0 = Tnp, 1 = Nnp, 2 = Adr; a slot whose attribute is
                            // missing stays null.
                            var fullAdr = new string[3];

                            foreach (XmlAttribute attribute in xmlNodeInfo.Attributes)
                            {
                                if (attribute.Name == "NameP")
                                    bic.Name = attribute.Value;
                                if (attribute.Name == "Rgn")
                                    bic.Region = attribute.Value;
                                if (attribute.Name == "CntrCd")
                                    bic.Country = attribute.Value;
                                if (attribute.Name == "Ind")
                                    bic.Index = attribute.Value;
                                if (attribute.Name == "PrntBIC")
                                    bic.PrntBIC = attribute.Value;
                                // A non-numeric PtType makes Convert throw and ends the whole
                                // import before any data is cleared; a missing PtType leaves Type
                                // unchanged.
                                if (attribute.Name == "PtType")
                                    bic.Type = Convert.ToInt32(attribute.Value);
                                if (attribute.Name == "Tnp")
                                    fullAdr[0] = attribute.Value;
                                if (attribute.Name == "Nnp")
                                    fullAdr[1] = attribute.Value;
                                if (attribute.Name == "Adr")
                                    fullAdr[2] = attribute.Value;
                            }

                            // Join turns null slots into empty strings, so when all three are
                            // missing the result is two spaces and Adress stays unset. With Tnp
                            // "г", Nnp "Москва" and no Adr, it becomes "г Москва " with a trailing
                            // space.
                            if (!string.IsNullOrWhiteSpace(String.Join(" ", fullAdr)))
                            {
                                bic.Adress = String.Join(" ", fullAdr);
                            }

                            bicList.Add(bic);
                        }
                    }

                }
            }

            // The list is also empty when the file dialog is cancelled, so cancelling shows the
            // same "no data" warning.
            if (bicList.Count > 0)
            {
                var bicDao = new BicDAO(new UnitOfWork(false));
                // The whole directory is replaced: all existing rows are cleared before the parsed
                // list is added.
                bicDao.ClearAll();
                bicDao.AddAll(bicList);
                // The refresh reloads the grid from the newly stored rows before the count is
                // reported.
                RefreshCommand.Execute(null);
                _view.ShowMessage(string.Format("Загружено {0} записей.", bicList.Count),MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
                _view.ShowMessage("Импорт был отменен, так как файл не содержит данных необходимой структуры.", MessageBoxButton.OK, MessageBoxImage.Warning);

        }
    }
}
