/*
 * Declares loading a list of shared view-edit models by id and saving model values, both through a
 * passed IDataAccess.
 */
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData
{
    public interface IViewModelSettingsDataAccess
    {
        List<ViewEditModelShared> GetSelection(int id, IDataAccess dataAccess);
        SaveEditModelResult Save(IDataAccess dataAccess, List<ModelValue> items, int id);
    }
}
