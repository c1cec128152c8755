// Stand-in for the Syncfusion.Blazor component library's script: right-click context menus (listened
// for by delegation on document, since their targets are re-rendered), keeping a popup inside the
// window, and saving a file.
window.sfStub = (() => {
    const menus = new Map();
    let nextId = 0;

    const closeMenus = except => {
        for (const menu of menus.values()) {
            if (menu.open && !menu.element.contains(except)) {
                menu.open = false;
                menu.reference.invokeMethodAsync('Close');
            }
        }
    };

    // A right-click inside a Target whose element (or an ancestor) matches the Filter opens that
    // menu instead of the browser's. The call is queued behind the page's own mousedown handler.
    document.addEventListener('contextmenu', e => {
        for (const menu of menus.values()) {
            if (!(e.target instanceof Element) || !e.target.closest(menu.target)) continue;
            const match = menu.filter ? e.target.closest(menu.filter) : e.target;
            if (!match) continue;
            e.preventDefault();
            menu.open = true;
            const { clientX, clientY } = e;
            setTimeout(() => menu.reference.invokeMethodAsync('Open', clientX, clientY, match.id || ''));
            return;
        }
    });
    document.addEventListener('mousedown', e => closeMenus(e.target), true);
    document.addEventListener('keydown', e => { if (e.key === 'Escape') closeMenus(null); });

    return {
        addMenu(reference, element, target, filter) {
            menus.set(++nextId, { reference, element, target, filter, open: false });
            return nextId;
        },
        removeMenu(id) {
            menus.delete(id);
        },
        // Moves a fixed popup back inside the window.
        fit(element) {
            const rect = element.getBoundingClientRect();
            if (rect.right > innerWidth) element.style.left = Math.max(0, innerWidth - rect.width - 4) + 'px';
            if (rect.bottom > innerHeight) element.style.top = Math.max(0, innerHeight - rect.height - 4) + 'px';
        },
        // Saves base64 content as a file.
        download(fileName, base64, contentType) {
            const link = document.createElement('a');
            link.href = `data:${contentType};base64,${base64}`;
            link.download = fileName;
            link.click();
        }
    };
})();
