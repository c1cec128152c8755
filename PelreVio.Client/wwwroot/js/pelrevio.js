// The client's functions that its pages call through JS interop or inline handlers; the host page
// loads this script once, since Blazor runs no <script> block that a component renders.

function adjustInputSize(input) {
    input.style.width = "1px"; // Temporarily shrink to get the real needed size
    input.style.width = (input.scrollWidth) + "px";
}

function initializeTableHoverEffect() {

    setTimeout(function() {
        document.querySelectorAll('.add-button-cell').forEach(cell => {
            const button = cell.querySelector('.hover-button');
            if (button) {
                cell.addEventListener('mousemove', function(event) {
                    const rect = cell.getBoundingClientRect();
                    const threshold = 10;

                    if (rect.right - event.clientX < threshold) {
                        button.style.display = 'block';
                    }
                });

                cell.addEventListener('mouseleave', function() {
                    setTimeout(function() {
                        if (!button.matches(':hover')) {
                            button.style.display = 'none';
                        }
                    }, 400);
                });

                button.addEventListener('mouseenter', function() {
                    button.style.display = 'block';
                });
            }
        });
    }, 3000);
}

// Sticky columns: the FMEA Smart page (Lvl 2 sticky mode, observing .lvl2-freeze-observation) and
// the sticky test pages (observing .table-wrapper) share this one manager.
window.stickyColumnManager = {
    initialize: function() {
        function updateColumnWidths() {
            const cols = ['first', 'second', 'third', 'fourth'];
            cols.forEach(col => {
                const elements = document.querySelectorAll(`.${col}-col`);
                if (elements.length > 0) {
                    const width = elements[0].offsetWidth + 'px';
                    document.documentElement.style.setProperty(`--${col}-col-width`, width);
                }
            });
        }

        updateColumnWidths();
        window.addEventListener('resize', updateColumnWidths);

        const observer = new MutationObserver(() => {
            updateColumnWidths();
        });

        observer.observe(document.querySelector('.lvl2-freeze-observation') || document.querySelector('.table-wrapper'), {
            childList: true,
            subtree: true,
            characterData: true
        });

        return {
            observer: observer,
            resizeHandler: updateColumnWidths
        };
    },
    cleanup: function(handlers) {
        if (handlers) {
            handlers.observer.disconnect();
            window.removeEventListener('resize', handlers.resizeHandler);
        }
    }
};

// The fixed-column test page uses the same manager.
window.fixedColumnManager = window.stickyColumnManager;
