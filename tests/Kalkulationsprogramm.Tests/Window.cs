using System.Collections.Generic;
using System.Linq;
using Kalkulationsprogramm;
using Kalkulationsprogramm.Models;
using Xunit;

// Opens the ViewModel as MainWindow does, and reads every property that it notifies, as WPF's bindings do.
public static class Window
{
    public static ViewModel Open()
    {
        ViewModel viewModel = new ViewModel();
        viewModel.SetFromConfig();
        viewModel.WarmUp();
        // Reading each notified property runs its getter as a binding would. ?. skips names that
        // are no property, such as the empty name.
        viewModel.PropertyChanged += (sender, e) => typeof(ViewModel).GetProperty(e.PropertyName)?.GetValue(viewModel);
        return viewModel;
    }

    public static Item Pick(List<Item> list, string name)
    {
        // Throws unless exactly one item has this name.
        return list.Single(i => i.Name == name);
    }

    public static void Choose(ViewModel viewModel, string kamintyp, string durchmesser, double height)
    {
        viewModel.Kamintyp = viewModel.KamintypList.Single(k => k.Code == kamintyp);
        viewModel.Durchmesser = viewModel.DurchmesserList.Single(d => d.DurchmesserName == durchmesser);
        viewModel.Height = height;
    }
}

// The library's tests start the program first, as its start prepares the data files that they use.
[CollectionDefinition("Programm")]
public class Programm : ICollectionFixture<ViewModel>
{
}
